// Stand-in for NGUI 2's UISlicedSprite: a nine-sliced UISprite; the slicing only matters for drawing, so it adds nothing.
using UnityEngine;

public class UISlicedSprite : UISprite
{
}
