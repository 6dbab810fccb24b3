// Stand-in for NGUI 2's UITiledSprite: a UISprite that repeats its sprite over its area; tiling only matters for drawing.
using UnityEngine;

public class UITiledSprite : UISlicedSprite
{
}
