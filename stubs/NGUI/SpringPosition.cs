// Stand-in for NGUI 2's SpringPosition: eases its object towards target and turns itself off on arrival.
// On arrival callWhenFinished is sent to eventReceiver.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;

	// Higher is faster: each second the remaining distance shrinks by a factor of e^strength.
	public float strength = 10f;

	// Move the world position instead of the local one.
	public bool worldSpace = false;

	public GameObject eventReceiver;
	public string callWhenFinished;

	// Closer than this (in units) counts as arrived.
	const float Arrived = 0.01f;

	void Update()
	{
		Transform t = transform;
		Vector3 pos = worldSpace ? t.position : t.localPosition;
		float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 next = pos + (target - pos) * k;
		bool done = (target - next).sqrMagnitude < Arrived * Arrived;
		if (done)
		{
			next = target;
		}
		if (worldSpace)
		{
			t.position = next;
		}
		else
		{
			t.localPosition = next;
		}
		if (done)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// Springs go towards pos (local) with the given strength.
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPosition>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.worldSpace = false;
		sp.enabled = true;
		return sp;
	}
}
