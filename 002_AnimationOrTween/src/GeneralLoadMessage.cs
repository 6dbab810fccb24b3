/*
 * Picks a loading tip for a scene action. setupOuter installs a message dictionary and an
 * action-to-names table, and createTable can build that table from text. checkWithSetAction
 * chooses one name at random for the action and caches its message and the "NAME" entry; _gTips
 * and _gName expose those cached values. createLoadTips instantiates the tips window unless one is
 * already showing.
 */
using UnityEngine;          //Resource
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class GeneralLoadMessage
{
	public	static readonly string	 _gResourceName = "window_tips";

	private static string				__gNextTips;
	private static string				__gName;

	private static Dictionary<string, string>			   _gMsg   = null;
	private static Dictionary<string, List<string> >	   _gTable = null;

	public static bool checkWithSetAction( string action )
	{
		if( _gMsg == null || _gTable == null || string.IsNullOrEmpty( action ) ) {
			return false;
		}

		List<string> names;
		if( _gTable.TryGetValue( action, out names )){
			// Integer Random.Range excludes its upper bound, so the index stays between 0 and
			// Count-1.
			string name = names[ Random.Range( 0, names.Count ) ];
			// Both lookups must succeed; a failed TryGetValue still overwrites the field it
			// targets with null.
			if( _gMsg.TryGetValue( name, out __gNextTips ) && _gMsg.TryGetValue( "NAME", out __gName ) ){
				return true;
			}
		}

		return false;
	}

	public static void
	createLoadTips()
	{
		if( !SceneLoadTips._isShow ) {
			GameObject obj = Resources.Load( SystemResource._gUIPath + _gResourceName ) as GameObject;
			if( obj != null ) {
				Object.Instantiate( obj );
			}
		}
	}

	public	static string _gTips {
		get {
			return __gNextTips;
		}
	}

	public static string _gName {
		get {
			return __gName;
		}
	}

	public static Dictionary<string, List<string> > createTable( string text )
	{
	    if( !string.IsNullOrEmpty( text ) ) {
			Dictionary<string, List<string> > table = new Dictionary<string, List<string> >();
			// Matches blocks of the form {key} = {a, b}, with any whitespace or line breaks around
			// the '='; braces cannot nest.
			Regex pattern = new Regex( "\\{[^\\}]*\\}[\\s\\r\\n]*=[\\s\\r\\n]*\\{[^\\}]*\\}" );
			Regex pat2	  = new Regex( "\\{[^\\}]*\\}" );
			MatchCollection mc = pattern.Matches( text );
			foreach ( Match m in mc ) {
				string[] keyArray = m.Value.Split( new char[] {'=' } );
				if( keyArray == null || keyArray.Length < 2 ) { continue; }
				MatchCollection	mc1 = pat2.Matches( keyArray[ 0 ] );
				string			key = mc1[ 0 ].Value.Substring( 1, mc1[ 0 ].Value.Length - 2 );
				MatchCollection	mc2 = pat2.Matches( keyArray[ 1 ] );
				// Example: "{title} = {tip_a, tip_b}" gives key "title" and list ["tip_a",
				// "tip_b"]. Spaces are stripped before the split, so names cannot contain spaces.
				string[]		arrV = mc2[ 0 ].Value.Substring( 1, mc2[ 0 ].Value.Length - 2 ).Replace( " ", string.Empty ).Split( new char[] {','} );
				List<string>	arr  = new List<string>();
				foreach( string s in arrV ) {
					arr.Add( s );
				}
				// Dictionary.Add throws if a key appears twice in the text.
				table.Add( key, arr );
			}
			return table;
			
		}

		// Null or empty text gives null, not an empty table.
		return null;
	}

	public static void setupOuter( Dictionary<string, List<string> > tbl, Dictionary<string, string> msg )
	{
		_gMsg	= msg;
		_gTable = tbl;
	}
}
