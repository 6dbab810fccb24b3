/*
 * Maps an asset name to a relative folder path. getLocation dispatches on the first character and
 * asks catalogue classes whether the name belongs to them. getLocationWithFileName decides by
 * fixed name prefixes alone and appends the name to the folder. Both fall back to the 3d folder
 * when nothing matches, and getLocationByType turns a Type into its folder string.
 */
using System.Text.RegularExpressions;

public class GeneralLoadLocation
{
	/// <summary>
	/// Effect through Other resolve under baseVerPath; Sound, Image and _3D resolve under basePath.
	/// </summary>
	public enum Type
	{
		Effect = 0,
		UI,
		Resident,
		Battle,
		Mission,
		Other,
		Sound,
		Image,
		_3D,
	}

	private static readonly  string		   baseVerPath			   = "Android_1_2/";
	private static readonly  string		   basePath				   = "Android_n/";

	/// <summary>
	/// Every pattern is anchored with ^, so it tests only the start of the name.
	/// </summary>
	private static Regex battlePat	= new Regex( "^battle_" );
	private static Regex missionPat	= new Regex( "^mission_" );
	private static Regex effectPat	= new Regex( "^effect_" );
	private static Regex sndPat		= new Regex( "^snd_" );
	private static Regex imgPat		= new Regex( "^img_" );
	private static Regex uiPat		= new Regex( "^UI_" );
	private	 static Regex scnLotteryPat	= new Regex( "^pjkGacha" );
	private	 static Regex scnCompPat	= new Regex( "^pjkComposite" );
	private	 static Regex scnEvoPat		= new Regex( "^pjkEvolution" );
	private	 static Regex sndRegPat	= new Regex( "^sndl_" );
	private	 static Regex uiRegPat	= new Regex( "^UIr_" );
	private	 static Regex beffectPat	= new Regex( "^battleEffect" );
	private	 static Regex txtPat		= new Regex( "^txt_loadtips" );

	public static string
	getLocation( string name )
	{
		// The name must be non-empty, since its first character selects the case; any unmatched
		// character or failed check falls through to the 3d folder.
		switch ( name[ 0 ] ) {
		case 's':
			// Sound-load names go to the sound folder and resident sound names to the resident
			// folder; the sound check wins when both would accept a name.
			if ( JSONload.isSoundLoad( name ) ){
				return getLocationByType( Type.Sound );
			}else if(SoundResident.checkIsResidentSoundName(name)){
				return getLocationByType(Type.Resident);
			}
			break;		

		case 'i':
			if ( JSONimg.checkLoadError( name ) ){
				return getLocationByType( Type.Image );
			}
			break;

		case 't':
			if ( SystemLoadTips.checkIsResidentLoadTipsName( name ) ){
				return getLocationByType( Type.Resident );
			}
			break;

		
		case 'e':
			if ( utlBattleSystemEffect.checkIsEffectName( name ) ){
				return getLocationByType( Type.Effect );
			}else if ( utlBattleSystemEffect.checkIsResidentEffectName( name ) ){
				return getLocationByType( Type.Resident );
			}
			break;

		case 'b':
			if ( JSONscene.checkIsBattleSceneName( name ) ){
				return getLocationByType( Type.Battle );
			}
			break;

		case 'm':
			if ( JSONscene.checkIsMissionSceneName( name ) ){
				return getLocationByType( Type.Mission );
			}
			break;

		case 'U':
			if( JSONscene.checkIsUISceneName( name ) ){
				return getLocationByType( Type.UI );
			}else if( utlUIResidentAtras.checkIsResidentAtrasName( name ) ){
				return getLocationByType( Type.Resident );
			}
			break;

		// Gacha, composite and evolution scene names all share the Other folder.
		case 'p':
			if( JSONscene.checkIsGachaSceneName( name ) ||
				JSONscene.checkIsCompositeSceneName( name ) ||
				JSONscene.checkIsEvolutionSceneName( name ) )
			{
				return getLocationByType( Type.Other );
			}
			break;
		}

		return getLocationByType( Type._3D );
	}

	public static string
	getLocationByType( Type type )
	{
		switch ( type ) {

		case Type.Effect:
			return baseVerPath + "e/";
		
		case Type.UI:
			return baseVerPath + "u/";
	
		case Type.Resident:
			return baseVerPath + "r/";

		case Type.Battle:
			return baseVerPath + "b/";

		case Type.Mission:
			return baseVerPath + "m/";

		case Type.Other:
			return baseVerPath + "o/";

		case Type.Sound:
			return basePath + "snd/";
	
		case Type.Image:
			return basePath + "img/";

		case Type._3D:
			return basePath + "3d/";

		// Defined Type values never reach here; only an out-of-range value cast to Type yields an
		// empty string.
		default:
			return string.Empty;
		}
	}


	public static string
	getLocationWithFileName( string name )
	{
		// Unlike getLocation, only the literal prefix decides here, with no catalogue lookups.
		switch( name[ 0 ] ) {
			//img_atras01_m01_420_c0
		case 'i':
			if( imgPat.IsMatch( name ) ) {
				return getLocationByType( Type.Image ) + name;
			}
			break;

			//mission_m01_340_p0
		case 'm':
			if( missionPat.IsMatch( name ) ) {
				return getLocationByType( Type.Mission ) + name;
			}
			break;

			//UI_common_select_p0
		case 'U':
			if( uiPat.IsMatch( name ) ) {
				return getLocationByType( Type.UI ) + name;
			} else if(  uiRegPat.IsMatch( name ) ){
				return getLocationByType( Type.Resident ) + name;
			}
			break;

			//battle_300_b3
		case 'b':
			// Example: "battle_300_b3" becomes baseVerPath + "b/battle_300_b3". "battleEffect01"
			// fails ^battle_ because the character after "battle" is 'E', so it goes to the
			// resident folder.
			if( battlePat.IsMatch( name ) ) {
				return getLocationByType( Type.Battle ) + name;
			} else if( beffectPat.IsMatch( name ) ){
				return getLocationByType( Type.Resident ) + name;
			}
			break;

			//effect_001_y_standby_p0
		case 'e':
			if( effectPat.IsMatch( name ) ) {
				return getLocationByType( Type.Effect ) + name;
			}
			break;

			//snd_bgm_000_p0
		case 's':
			if( sndPat.IsMatch( name ) ) {
				return getLocationByType( Type.Sound ) + name;
			} else if( sndRegPat.IsMatch(name) ){
				return getLocationByType( Type.Resident ) + name;
			}
			break;

			//pjkGacha_p0
		case 'p':
			if( scnLotteryPat.IsMatch( name ) ||
				scnCompPat.IsMatch( name ) ||
				scnEvoPat.IsMatch( name ) )
			{
				return getLocationByType( Type.Other ) + name;
			}
			break;


		case 't':
			if( txtPat.IsMatch( name ) ){
				return getLocationByType( Type.Resident ) + name;
			}
			break;
		}

		// Example: a name starting with 'x', or "effectX" (which lacks the underscore), becomes
		// basePath + "3d/" followed by the name.
		return getLocationByType( Type._3D ) + name;
	}
}
