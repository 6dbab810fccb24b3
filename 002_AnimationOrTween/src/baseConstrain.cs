/*
 * Base for the constraint components. It holds the target, the name suffix and killAnimationCurve,
 * which climbs through the parents to the first object carrying utlBattleSystemClipInfo. There it
 * removes the m_LocalRotation curve from each clip, at the relative path built while climbing.
 */
using UnityEngine;

public class baseConstrain : MonoBehaviour{

	protected static readonly string _gDummyName = "-not-use-";

	public Transform _target = null;
	
	protected void killAnimationCurve(Transform trans,string name,string baseName)
	{
		if(trans == null)
		{
			return;
		}

		utlBattleSystemClipInfo ts = trans.gameObject.GetComponent<utlBattleSystemClipInfo>();
		if(ts != null)
		{
			foreach(AnimationClip c in ts._clip)
			{
				if(c != null)
				{
					kill(c,name);
				}
			}
			return;
		}

		// Example: for Hand under Arm under Body, with the clip info on Body, the path grows from
		// "Hand" to "Arm/Hand", and Body's clips lose the curve at "Arm/Hand".
		if(string.IsNullOrEmpty(name))
		{
			name = baseName;
		}
		else
		{
			name = trans.name+"/"+name;
		}
		killAnimationCurve(trans.parent,name,string.Empty);
	}

	private void kill(AnimationClip clip,string name)
	{
		if(clip != null)
		{
			// A null curve makes SetCurve remove the curve for that path and property.
			clip.SetCurve(name,typeof(Transform),"m_LocalRotation",null);
		}
	}
}
