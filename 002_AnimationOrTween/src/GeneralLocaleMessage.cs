/*
 * Loads a locale text resource and parses it into a key-to-text dictionary. createMessage finds
 * each name = {value} entry with a regex. The key is everything up to the first space, line break
 * or '=', and the value runs from the first '{' up to the final character, which the pattern makes
 * the closing '}'.
 */
using UnityEngine;          //Resource
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class GeneralLocaleMessage
{
	public static Dictionary<string, string>
	load( string fileName )
	{
		TextAsset		txt = Resources.Load( SystemResource._gTextLocalePath + fileName ) as TextAsset;
		if( txt != null ) {
			return createMessage( txt.text );
		}
		return null;
	}

	public static Dictionary<string, string>
	createMessage( string text )
	{
		if( !string.IsNullOrEmpty( text ) ) {
			Dictionary<string, string> dic	   = new Dictionary<string, string>();
			// Example: "greet = {Hello}" gives key "greet" and value "Hello"; \w* also allows an
			// empty key.
			Regex 					   pattern = new Regex( @"\w*[\s\r\n]*=[\s\r\n]*\{[^\}]*\}" );
			MatchCollection			   mc	   = pattern.Matches( text );
			foreach ( Match m in mc ) {

				string key	= string.Empty;
				string val	= string.Empty;
			
				int i = 0;
				bool find = false;

				//find name
				for( i = 0; i < m.Value.Length && !find; ++i ){
					switch( m.Value[ i ] ){
						case '\n':
						case '\r':
						case ' ':
						case '=':
							// Example: in "a={b}" the '=' at index 1 gives key "a", and the value
							// scan resumes at index 2.
							key = m.Value.Substring( 0, i );
							find = true;
							break;
					}
				}

				//find value
				for( ; i < m.Value.Length; ++i ){
					var c = m.Value[ i ];
					switch( c ){
						case '{':
							// Example: for "a={}", '{' is at index 2 and Length-1 is 3, so 3 <= 3
							// yields an empty value instead of a negative-length Substring.
							if( m.Value.Length - 1 <= ( i + 1 ) ) {
								val = string.Empty;
							} else {
								val = m.Value.Substring( i + 1, m.Value.Length - ( i + 2 ) );
							}

							// Add throws on a duplicate key; the scan ends at the first '{', so a
							// '{' inside the value stays in it.
							dic.Add( key , val );
							i = m.Value.Length;
							break;
					}
				}
			}
			return dic;
		}

		return null;
	}

	public static string	getTextFromDicrionary( Dictionary<string, string> dic, string key )
	{
		string ret;
		// A missing key leaves ret null, so the caller gets null rather than an exception.
		dic.TryGetValue( key , out ret );
		return ret;
	}
}
