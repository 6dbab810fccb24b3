/*
 * Writes objects to a BinaryFormatter stream as a sequence of text records and reads them back by
 * reflection. serializeObject frames each object with BOF and EOF marker strings. Inside the frame
 * it emits one "name + separator + value" string per public instance field, recursing into arrays
 * (count first, then one frame per element) and into other field types (a placeholder record
 * followed by a nested frame). deserializeObject reads that same order back: it checks BOF,
 * creates the instance, calls a public initField method if one exists, then applies records until
 * EOF. Subclasses use serialize/deserialize, which write their type name before their payload and
 * throw when the name read back differs.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

public class SystemGlobalBase
{
	/// <summary>
	/// Separates field name from value inside one record; only the first two parts of a split are
	/// ever read back, so a value containing this text loses everything after it.
	/// </summary>
	private static readonly string _gSpliter = "%$!";//分割文字列
	private static readonly string[] _gSplitArray = new string[] { _gSpliter };//分割配列
	/// <summary>
	/// Frame markers: every frame opens with BOF, or deserializeObject throws, and ends at EOF or
	/// at any null or empty record.
	/// </summary>
	private static readonly string _gEOF = "##EOF##";
	private static readonly string _gBOF = "##BOF##";
	/// <summary>
	/// Name of an optional public parameterless method called by reflection on each newly created
	/// instance before stored fields are applied.
	/// </summary>
	private static readonly string _gFieldInitFunc = "initField";

	//クラスの中を初期化関数で初期化した後に辿る
	//専用stream、専用Formatter、名前付けされたクラス
	public void serialize(Stream stream, BinaryFormatter formatter)
	{
		// The name goes first so deserialize can check it before onDeserialize reads the subclass
		// payload that onSerialize writes after it.
		formatter.Serialize(stream, getName());
		onSerialize(stream, formatter);
	}
	//専用stream、専用Formatter、名前付けされたクラス
	public void deserialize(Stream stream, BinaryFormatter formatter)
	{
		// At end of stream nothing is read or changed, so an object whose section is missing from
		// a saved file keeps its current values.
		if(stream.Position == stream.Length)
		{
			return;
		}
		
		object clsName = formatter.Deserialize(stream);
		
		// A mismatched name throws instead of skipping, since the stream has already moved past
		// the name record.
		if(((clsName != null) && (getName().CompareTo(clsName as string) == 0)))
		{
			onDeserialize(stream, formatter);
		}
		else
		{
			throw new Exception( "deserialize" + (clsName as string) + "!=" + getName().ToString() );
		}
	}

	/*
	 * チェックを考慮しないでシリアライズ化
	 */
	public static void serializeObject(Stream stream, BinaryFormatter formatter, object obj)
	{
		// BOF is written even for null, giving an empty BOF/EOF frame that reads back as a new
		// default instance.
		formatter.Serialize(stream, _gBOF);
		
		if(obj != null)
		{
			Type clsType = obj.GetType();
			
			FieldInfo[] fields = clsType.GetFields(BindingFlags.Instance | BindingFlags.Public);

			//基本型はそのままシリアライズする
			if(fields.Length == 0)
			{
				// Types with no public instance fields, such as int or string, become one record;
				// for the int 5 that is "*System.Int32" + separator + "5", matched on read by the
				// leading "*" and type name.
				formatter.Serialize(stream, "*" + clsType.ToString() + _gSpliter + obj.ToString());
			}

			foreach(FieldInfo filed in fields)
			{
				//配列
				if(filed.FieldType.IsArray)
				{
					Array array = filed.GetValue(obj) as Array;
					// A null array writes no record, so on read the field keeps the value set by
					// construction or initField.
					if(array == null)
					{
						continue;
					}

					int malay = array.GetLength(0);
					formatter.Serialize(stream, filed.Name + _gSpliter + malay.ToString() );
					for(int no = 0;no < malay;no++)
					{
						object data = array.GetValue(no);
						serializeObject(stream, formatter, data);
					}
				}
				//WWW,Monoなどシリアライズ禁止基本系
				else if
				(	(filed.FieldType == typeof(System.Boolean))
				||	(filed.FieldType == typeof(System.Int32))
				||	(filed.FieldType == typeof(System.Single))
				||	(filed.FieldType == typeof(System.Int64))
				||	(filed.FieldType == typeof(System.String))
				||	(filed.FieldType == typeof(System.Byte))
				)
				{
					// Concatenation turns a null string into nothing, so the record is just name +
					// separator and reads back as an empty string.
					formatter.Serialize(stream, filed.Name + _gSpliter + filed.GetValue(obj) );
				}
				//その他
				else
				{
					// The "<OBJ>" part is not read back; the nested frame written next is what
					// deserializeObject consumes for this field.
					formatter.Serialize(stream, filed.Name + _gSpliter + "<OBJ>");
					object data = filed.GetValue(obj);
					serializeObject(stream, formatter, data);
				}
			}
		}
		
		formatter.Serialize(stream, _gEOF);
	}

	/*
	 * 簡易チェック
	 */
	public static object deserializeObject(Stream stream, BinaryFormatter formatter, Type type)
	{
		// String has no parameterless constructor, so it starts empty; every other type goes
		// through Activator.CreateInstance and needs one.
		object obj = (type == typeof(System.String)) ? string.Empty : Activator.CreateInstance(type);

		//開始フラグ
		{
			string begin = null;
			begin = formatter.Deserialize(stream) as string;
			// A missing or different first record logs an error and throws, abandoning the whole
			// read.
			if(string.IsNullOrEmpty(begin) || (_gBOF.CompareTo(begin) != 0))
			{
				UnityEngine.Debug.LogError( "deserialize error" );
				throw null;
			}
		}

		//初期化
		{
			// Runs before any field is applied, so stored values overwrite its defaults and fields
			// absent from the stream keep them.
			MethodInfo func = obj.GetType().GetMethod(_gFieldInitFunc);
			if(func != null)
			{
				func.Invoke(obj, null);
			}
		}
		
		for(;;)
		{
			string line = null;
			line = formatter.Deserialize(stream) as string;

			if(string.IsNullOrEmpty(line) || (_gEOF.CompareTo(line) == 0))
			{
				return obj;
			}

			//データー切り分け
			string[] datas = line.Split(_gSplitArray, StringSplitOptions.None);

			try
			{
				//基本型はそのままデシリアライズ
				if(datas[0].CompareTo( "*" + type.ToString() ) == 0)
				{
					try
					{
						object parsed;
						parsed = Convert.ChangeType(datas[1], type);
						obj = parsed;
					}
					catch
					{
						UnityEngine.Debug.LogError( "deserialize error:" + type.ToString() );
					}
				}
				//各フィールドを設定
				else
				{
					// Looked up by the stored name; any exception while applying this record is
					// caught below, logged with the name, and the loop continues with the next
					// record.
					FieldInfo filed = obj.GetType().GetField(datas[0]);
					
					//配列
					if(filed.FieldType.IsArray)
					{
						// The count record is followed directly by that many element frames, read
						// in the order they were written.
						int malay = int.Parse(datas[1]);
						Type datatype = filed.FieldType.GetElementType();
						Array array = Array.CreateInstance(datatype, malay);
						for(int no = 0;no < malay;no++)
						{
							array.SetValue(deserializeObject(stream, formatter, datatype), no);
						}
						filed.SetValue(obj, array);
					}
					//WWW,Monoなどシリアライズ禁止基本系
					else if
					(	(filed.FieldType == typeof(System.Boolean))
					||	(filed.FieldType == typeof(System.Boolean))
					)
					{
						filed.SetValue(obj, bool.Parse(datas[1]));
					}
					else if(filed.FieldType == typeof(System.Int32))
					{
						filed.SetValue(obj, int.Parse(datas[1]));
					}
					else if(filed.FieldType == typeof(System.Single))
					{
						filed.SetValue(obj, float.Parse(datas[1]));
					}
					else if(filed.FieldType == typeof(System.Int64))
					{
						filed.SetValue(obj, long.Parse(datas[1]));
					}
					else if(filed.FieldType == typeof(System.String))
					{
						filed.SetValue(obj, datas[1]);//念のため文字列はトリムしない
					}
					else if(filed.FieldType == typeof(System.Byte))
					{
						filed.SetValue(obj, byte.Parse(datas[1]));
					}
					//その他
					else
					{
						// The nested frame follows immediately and is read with the field's
						// declared type.
						filed.SetValue(obj, deserializeObject(stream, formatter, filed.FieldType));
					}
				}
			}
			catch
			{
				UnityEngine.Debug.LogError( "failed deserialize field:" + datas[0].ToString() );
			}
		}
	} 

	/*
	 * 継承メソッド
	 */
	//名前空間含めた名前を取得
	protected virtual string getName()
	{
		// Full type name including namespace; overriding it changes both what serialize writes and
		// what deserialize expects.
		return this.GetType().ToString();
	}
	//シリアライズ時
	protected virtual void onSerialize(Stream stream, BinaryFormatter formatter)
	{
	}
	//デシリアライズ時
	protected virtual void onDeserialize(Stream stream, BinaryFormatter formatter)
	{
	}
}
