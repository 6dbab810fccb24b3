using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// HTTP通信
/// </summary>
public static class pjkHttpSystem
{
	/// <summary>
	/// 一回分の通信: the GET is sent through WWW as soon as it is made. The reply is JSON, read
	/// into what JSONdeserializer takes: objects as IDictionary, arrays as List&lt;object&gt;, whole
	/// numbers as long, other numbers as double, true/false as "true"/"false".
	/// </summary>
	public class Http
	{
		private WWW _www;

		public Http( string url )
		{
			_www = new WWW( url );
		}

		public bool isDone
		{
			get { return _www == null || _www.isDone; }
		}

		public string error
		{
			get { return ( _www != null ) ? _www.error : null; }
		}

		public string text
		{
			get { return ( _www != null ) ? _www.text : null; }
		}

		/// <summary>
		/// 通信を打ち切る
		/// </summary>
		public void abort()
		{
			if( _www != null )
			{
				_www.Dispose();
				_www = null;
			}
		}

		/// <summary>
		/// The reply as a dictionary; null when it is not a JSON object. Broken JSON throws.
		/// </summary>
		public IDictionary getJSON()
		{
			using( JsonDocument document = JsonDocument.Parse( text ) )
			{
				return toObject( document.RootElement ) as IDictionary;
			}
		}

		private static object toObject( JsonElement element )
		{
			switch( element.ValueKind )
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach( JsonProperty property in element.EnumerateObject() )
				{
					dictionary[ property.Name ] = toObject( property.Value );
				}
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach( JsonElement item in element.EnumerateArray() )
				{
					list.Add( toObject( item ) );
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long value;
				if( element.TryGetInt64( out value ) )
				{
					return value;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return "true";
			case JsonValueKind.False:
				return "false";
			default:
				return null;
			}
		}
	}
}
