using UnityEngine;

/// <summary>
/// スクロールするタイルスプライト（背景用）: a UITiledSprite; GeneralBgCamera fades its colour.
/// </summary>
public class utlUIScrollTiledSprite : UITiledSprite
{
}
