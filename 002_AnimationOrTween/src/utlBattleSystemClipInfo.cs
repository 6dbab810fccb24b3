/*
 * Holds the clips last given to utlBattleSystemBattleTrackManager: index 0 current, index 1 sub.
 */
using System;
using UnityEngine;

public class utlBattleSystemClipInfo : MonoBehaviour
{
    [NonSerialized]
    public AnimationClip[] _clip = new AnimationClip[2];
}
