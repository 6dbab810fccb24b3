/*
 * Shared JSON helpers: a color type that converts to a Unity Color, enums for fonts and prefabs,
 * and functions that set or remove a parameter on the utlUILink of each named scene object.
 */
using UnityEngine;

public class JSON_common : JSONbase
{
	public class JSONColor
	{
		public float a;
		public float b;
		public float g;
		public float r;

		public JSONColor( float sr,float sg,float sb,float sa )
		{
			r=sr;
			g=sg;
			b=sb;
			a=sa;
		}
		public JSONColor( int sr,int sg,int sb,int sa )
		{
			// Values 0 to 255 map to 0 to 1; for example, 255 gives 1.0 and 128 about 0.502.
			r=sr * (1.0f / 255.0f);
			g=sg * (1.0f / 255.0f);
			b=sb * (1.0f / 255.0f);
			a=sa * (1.0f / 255.0f);
		}
		public static implicit operator Color( JSONColor jc )
		{
			return new Color( jc.r , jc.g , jc.b , jc.a );
		}

	}
	
	/// <summary>
	/// Indexed by enmNGUIFont: Disable and All share the first path, and End has no entry among the
	/// nine paths.
	/// </summary>
	public static readonly string[] NGUIFontPath = {
		"NGUI_Font/font_all",
		"NGUI_Font/font_all",
		"NGUI_Font/font_alphanumeric",
		"NGUI_Font/font_alphanumeric_deco_01",
		"NGUI_Font/font_alphanumeric_deco_02",
		"NGUI_Font/font_alphanumeric_deco_03",
		"NGUI_Font/font_e_dmg",
		"NGUI_Font/font_e_dmg_critical",
		"NGUI_Font/font_p_dmg"
	};
	public enum enmNGUIFont{
		Disable,
		All,
		Alphanumeric,
		AlphanumericDeco01,
		AlphanumericDeco02,
		AlphanumericDeco03,
		E_dmg,
		E_dmg_critical,
		P_dmg,
		End,
	}
	
	public enum enmPrefabsButton{
		 ButtonType_main	//大
		 ,ButtonType_sub	//小
		 ,ButtonType_End //停止
	};
	public enum enmPrefabsGauge{
		 GaugeType_AP	//AP
		 ,GaugeType_BP	//BP
		 ,GaugeType_p_hp	//プレイヤーHP
		 ,GaugeType_e_hp	//敵HP
		 ,GaugeType_exp	//ゲージ
		 ,GaugeType_stealth_n	//stealthゲージ
		 ,GaugeType_stealth_s	//stealthゲージ
		 ,GaugeType_End
	};
	/// <summary>
	/// Null arrays, empty names, unknown objects and objects without a utlUILink are skipped
	/// without any error.
	/// </summary>
	static public void setPramToTargetLink(string[] target_link,string key,string value)
	{
		if(target_link != null){
			foreach( string link_target in target_link )
			{
				utlUILink tempLink = getLinkTarget( link_target );
				if ( tempLink != null )
				{
					tempLink._link.setParam(key,value);
				}
			}
		}
	}
	static public void removePramToTargetLink(string[] target_link,string key)
	{
		if(target_link != null){
			foreach( string link_target in target_link )
			{
				utlUILink tempLink = getLinkTarget( link_target );
				if ( tempLink != null )
				{
					tempLink._link.removeParam(key);
				}
			}
		}
	}

	private static utlUILink getLinkTarget( string link_target )
	{
		if ( string.IsNullOrEmpty( link_target ) )
		{
			return null;
		}
		
		
		// Visible objects are searched first, then hidden ones.
		GameObject targetObject = SceneRootInfo.findByName( link_target );
		if ( targetObject == null )
		{
			targetObject = SceneRootInfo.findHideByName( link_target );
		}
		if ( targetObject == null )
		{
			return null;
		}
		utlUILink ret = targetObject.GetComponent<utlUILink>();
		return ret;
	}

}
