// Stand-in for NGUI 2's UIAnchor: only marks the object; positions in the views are final.
// NGUI pins the object to a screen side; the screen here is a fixed 640x960, so there is nothing to adjust.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
