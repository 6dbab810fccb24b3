/*
 * Fills an object's public fields from a parsed JSON dictionary by reflection, and walks object
 * graphs to call a named method. deserilaize matches each key to a field by exact name and skips
 * null values and unknown keys. It recurses into nested dictionaries and lists and converts
 * scalars by field type, with int as the fallback. recursivelyFunctionCall calls the method on
 * every reachable class-typed field, depth first, before the object itself. memberFunctionCall
 * goes only one level down and uses the fields of the object's base type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class JSONdeserializer
{
	public static void deserilaize(object o, IDictionary d)
	{
		if (o == null || d == null)
		{
			return;
		}
		Type type = o.GetType();
		foreach (DictionaryEntry item in d)
		{
			if (item.Value == null)
			{
				continue;
			}
			// Type.GetField(string) finds public fields only and matches names case-sensitively.
			FieldInfo field = type.GetField(item.Key.ToString());
			if (field == null)
			{
				continue;
			}
			// For nested containers, array fields take a list or a lone dictionary; any other
			// field type gets a new instance filled from the dictionary.
			if (item.Value is IDictionary || item.Value is IList)
			{
				if (field.FieldType.IsArray)
				{
					Type elementType = field.FieldType.GetElementType();
					Array array = null;
					// A lone dictionary sent for an array field becomes a one-element array.
					if (!(item.Value is IList))
					{
						array = Array.CreateInstance(elementType, 1);
						object singleElement = Activator.CreateInstance(elementType);
						deserilaize(singleElement, item.Value as IDictionary);
						array.SetValue(singleElement, 0);
					}
					else
					{
						IList iList = (IList)item.Value;
						array = Array.CreateInstance(elementType, iList.Count);
						int index = 0;
						if (elementType == typeof(string))
						{
							foreach (object listItem in (IList)item.Value)
							{
								string value = string.Empty;
								try
								{
									// The cast fails for non-strings; ints and longs are then
									// converted with ToString, and any other type leaves an empty
									// string at that index.
									value = (string)listItem;
								}
								catch
								{
									if (listItem.GetType() == typeof(int))
									{
										int intItem = (int)listItem;
										value = intItem.ToString();
									}
									if (listItem.GetType() == typeof(long))
									{
										long longItem = (long)listItem;
										value = longItem.ToString();
									}
								}
								array.SetValue(value, index);
								index++;
							}
						}
						else if (elementType == typeof(int))
						{
							// Reads the value as List<object> and parses each element's text as an
							// int, so "12" and 12 both give 12.
							foreach (object listItem in item.Value as List<object>)
							{
								int intValue = int.Parse(listItem.ToString());
								array.SetValue(intValue, index);
								index++;
							}
						}
						else
						{
							// Other element types expect each list item to be a dictionary; each
							// element is created with its parameterless constructor and filled
							// recursively.
							foreach (IDictionary childDictionary in (IList)item.Value)
							{
								object element = Activator.CreateInstance(elementType);
								deserilaize(element, childDictionary);
								array.SetValue(element, index);
								index++;
							}
						}
					}
					type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
					{
						array
					});
				}
				else
				{
					// Activator.CreateInstance needs a public parameterless constructor on the
					// field type.
					object child = Activator.CreateInstance(field.FieldType);
					deserilaize(child, item.Value as IDictionary);
					type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
					{
						child
					});
				}
			}
			else if (field.FieldType == typeof(string))
			{
				type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
				{
					item.Value.ToString()
				});
			}
			else if (field.FieldType == typeof(UnityEngine.Color))
			{
				// Packed as 0xRRGGBBAA, with each byte scaled by 1/255. 4278190335 (0xFF0000FF)
				// gives red 1, green 0, blue 0, alpha 1.
				uint rgba = getUInt(item);
				type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
				{
					new UnityEngine.Color((float)((rgba >> 24) & 0xFFu) * 0.003921569f, (float)((rgba >> 16) & 0xFFu) * 0.003921569f, (float)((rgba >> 8) & 0xFFu) * 0.003921569f, (float)(rgba & 0xFFu) * 0.003921569f)
				});
			}
			else if (field.FieldType == typeof(JSON_common.JSONColor))
			{
				// Same packing as the Color case, built as a JSONColor.
				uint rgba = getUInt(item);
				type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
				{
					new JSON_common.JSONColor((float)((rgba >> 24) & 0xFFu) * 0.003921569f, (float)((rgba >> 16) & 0xFFu) * 0.003921569f, (float)((rgba >> 8) & 0xFFu) * 0.003921569f, (float)(rgba & 0xFFu) * 0.003921569f)
				});
			}
			else if (field.FieldType == typeof(bool))
			{
				type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
				{
					getBool(item)
				});
			}
			else if (field.FieldType == typeof(uint))
			{
				type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
				{
					getUInt(item)
				});
			}
			else if (field.FieldType == typeof(string[]))
			{
				// A scalar sent for a string[] field becomes a one-element array; a list would
				// have taken the array branch above.
				type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
				{
					new string[1]
					{
						item.Value.ToString()
					}
				});
			}
			else
			{
				// Any remaining field type is given the value parsed as an int.
				type.InvokeMember(field.Name, BindingFlags.SetField, null, o, new object[1]
				{
					getInt(item)
				});
			}
		}
	}

	/// <summary>
	/// Visits every public class-typed field, including each element of reference-type arrays, then
	/// calls the public parameterless method functionName on the object itself. Strings are
	/// skipped, and children run before their parent.
	/// </summary>
	public static void recursivelyFunctionCall(object o, string functionName)
	{
		if (o == null)
		{
			return;
		}
		Type type = o.GetType();
		if (type == typeof(string))
		{
			return;
		}
		if (type.IsClass)
		{
			FieldInfo[] fields = type.GetFields();
			if (fields != null)
			{
				FieldInfo[] array = fields;
				foreach (FieldInfo fieldInfo in array)
				{
					if (fieldInfo.FieldType.IsClass)
					{
						if (fieldInfo.FieldType.IsArray)
						{
							// Only arrays of reference types convert to object[]; an int[] field
							// gives null and is skipped.
							object[] elements = fieldInfo.GetValue(o) as object[];
							if (elements != null)
							{
								foreach (object element in elements)
								{
									recursivelyFunctionCall(element, functionName);
								}
							}
						}
						else
						{
							recursivelyFunctionCall(fieldInfo.GetValue(o), functionName);
						}
					}
				}
			}
			MethodInfo method = type.GetMethod(functionName);
			if (method != null)
			{
				method.Invoke(o, null);
			}
		}
	}

	/// <summary>
	/// Passes false, so the method is also invoked on o itself.
	/// </summary>
	public static void memberFunctionCall(object o, string functionName)
	{
		memberFunctionCall(o, functionName, false);
	}

	public static void memberFunctionCall(object o, string functionName, bool callSameObject)
	{
		if (o == null)
		{
			return;
		}
		// Fields come from the base type, so fields declared only on o's own class are not
		// visited.
		Type type = o.GetType().BaseType;
		if (type == typeof(string))
		{
			return;
		}
		if (type.IsClass)
		{
			FieldInfo[] fields = type.GetFields();
			if (fields != null)
			{
				FieldInfo[] array = fields;
				foreach (FieldInfo fieldInfo in array)
				{
					if (!fieldInfo.FieldType.IsClass)
					{
						continue;
					}
					if (fieldInfo.FieldType.IsArray)
					{
						object[] elements = fieldInfo.GetValue(o) as object[];
						if (elements == null)
						{
							continue;
						}
						// Only direct members are invoked; unlike recursivelyFunctionCall, nothing
						// below them is visited.
						foreach (object obj in elements)
						{
							Type elementType = obj.GetType();
							MethodInfo method = elementType.GetMethod(functionName);
							if (method != null)
							{
								method.Invoke(obj, null);
							}
						}
					}
					else if (fieldInfo.GetValue(o) != null)
					{
						Type fieldValueType = fieldInfo.GetValue(o).GetType();
						MethodInfo fieldMethod = fieldValueType.GetMethod(functionName);
						if (fieldMethod != null)
						{
							fieldMethod.Invoke(fieldInfo.GetValue(o), null);
						}
					}
				}
			}
		}
		if (!callSameObject)
		{
			// Found on the base type, but a virtual method invoked through reflection still runs
			// o's override.
			MethodInfo ownMethod = type.GetMethod(functionName);
			if (ownMethod != null)
			{
				ownMethod.Invoke(o, null);
			}
		}
	}

	/// <summary>
	/// Linear search by culture-sensitive exact name comparison; returns null when nothing matches.
	/// </summary>
	protected static MemberInfo findMember(string name, MemberInfo[] infos)
	{
		foreach (MemberInfo memberInfo in infos)
		{
			if (name.CompareTo(memberInfo.Name) == 0)
			{
				return memberInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Parses the value's text, so 5 and "5" both give 5; non-numeric text or values outside int
	/// range throw.
	/// </summary>
	protected static int getInt(DictionaryEntry de)
	{
		return int.Parse(de.Value.ToString());
	}

	/// <summary>
	/// Same as getInt, but negative values throw.
	/// </summary>
	protected static uint getUInt(DictionaryEntry de)
	{
		return uint.Parse(de.Value.ToString());
	}

	protected static bool getBool(DictionaryEntry de)
	{
		string text = de.Value.ToString();
		// Accepts "true" or "false" in any case; anything else must be an integer, and nonzero
		// means true.
		if (string.Compare("true", text, true) == 0)
		{
			return true;
		}
		if (string.Compare("false", text, true) == 0)
		{
			return false;
		}
		return int.Parse(text) != 0;
	}
}
