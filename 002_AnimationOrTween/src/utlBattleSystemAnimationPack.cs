/*
 * Holds a serialized list of named clips and hands them to a player component on a target object.
 * Either init method copies every clip into that player and then destroys the pack's own game
 * object, so a pack can be used for only one call.
 */
using System;
using UnityEngine;

public class utlBattleSystemAnimationPack : MonoBehaviour
{
    [Serializable()]
	public class ClipInfo
    {
        public string               _name   = string.Empty;
        public AnimationClip        _clip   = null;
    }

    public ClipInfo[] _clips = null;

    public utlBattleSystemAnimationPack()
    {
    }

    /// <summary>
    /// パックを初期化
    /// </summary>
    /// <param name="target"></param>
    public void     initPack(GameObject target)
	{
        utlBattleSystemAnimationPlayer animation = target.AddComponent<utlBattleSystemAnimationPlayer>();
        foreach(ClipInfo info in _clips)
        {
            // The new player adds an Animation component on its first addClip call and skips null
            // clips, so entries with no clip are dropped.
            animation.addClip(info._name, info._clip);
        }

        UnityEngine.Object.DestroyImmediate( this.gameObject);
    }

    /// <summary>
    /// バトルパックを初期化
    /// </summary>
    /// <param name="target"></param>
    public void     initBattlePack(GameObject target)
    {
        // Unlike initPack, this expects the target to already carry a battle player; the battle
        // player's init calls it with its own game object.
        utlBattleSystemBattlePlayer player = target.GetComponent<utlBattleSystemBattlePlayer>();
        foreach(ClipInfo info in _clips)
        {
            player.addClip(info._name, info._clip);
        }

        UnityEngine.Object.DestroyImmediate( this.gameObject);
    }
}
