/*
 * Keeps at most two animation tracks on one Animation component: the track now playing and the one
 * it replaced, which it blends out. addTrack pushes the current track down to the sub slot and
 * destroys whatever the sub slot held before. It then chooses one of three ways to start playback:
 * a queued restart of the same clip, a weighted cross-blend, or a hard switch. update must run
 * every frame after init, because it advances both tracks and then samples the Animation so their
 * weights and times take effect. Each addTrack also records both clips on a
 * utlBattleSystemClipInfo component on the same GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class utlBattleSystemBattleTrackManager
{
    /// <summary>
    /// Track being blended in; update does nothing while this is null.
    /// </summary>
    private utlBattleSystemBattleTrack _currentTrack;
    /// <summary>
    /// Previous track being blended out; it only ever holds a track that was current before, and
    /// this class owns it and destroys it when it is replaced or cleared.
    /// </summary>
    private utlBattleSystemBattleTrack _subTrack;
    private Animation _animation;

    public utlBattleSystemBattleTrackManager()
    {
    }

    public void init(Animation animation)
    {
        this._animation = animation;
    }

    /// <summary>
    /// Sample is called after both tracks update so the pose reflects this frame's weights; the sub
    /// track is never updated without a current track.
    /// </summary>
    public void update(float deltaTime)
    {
        if (this._currentTrack != null)
        {
            this._currentTrack.update(deltaTime);
            if (this._subTrack != null)
            {
                this._subTrack.update(deltaTime);
            }
            this._animation.Sample();
        }
    }

    /// <summary>
    /// A null track is ignored and leaves both slots unchanged.
    /// </summary>
    public void addTrack(utlBattleSystemBattleTrack track, bool isTip)
    {
        if (track == null)
        {
            return;
        }
        if (this._subTrack != null)
        {
            this._subTrack.destroy();
        }
        // The old current track becomes the sub track; if there was none, the sub track becomes
        // null and the final else branch stops everything else.
        this._subTrack = this._currentTrack;
        // Set when the new track has the same name as the one it replaces, meaning the same clip
        // is being restarted.
        bool flag = false;
        if (this._subTrack != null)
        {
            if (string.Compare(this._subTrack._name, track._name) == 0)
            {
                flag = true;
            }
            else if (!string.IsNullOrEmpty(track._name) && (track._name.IndexOf(" - Queued Clone") >= 0))
            {
                // Stripping the queued-clone suffix lets a clone match its source, e.g. "Attack -
                // Queued Clone" becomes "Attack" and equals a previous "Attack".
                string str = track._name.Replace(" - Queued Clone", string.Empty);
                track._name = str;
                if (string.Compare(this._subTrack._name, track._name) == 0)
                {
                    flag = true;
                }
            }
        }
        this._currentTrack = track;
        // A tip track starts at minus one-sixtieth of a second instead of zero.
        if (isTip)
        {
            this._currentTrack.setup(-0.01666667f);
        }
        else
        {
            this._currentTrack.setup(0f);
        }
        if ((this._subTrack != null) && flag)
        {
            string name = this._currentTrack._name;
            // The same-clip path is skipped entirely when the Animation has no state with this
            // name.
            if (this._animation[name] != null)
            {
                this._animation[name].wrapMode = WrapMode.ClampForever;
                this._animation[name].layer = 0;
                // The clip is queued to play now on layer 1 while the original state stays on
                // layer 0, so the restart can blend over the running copy; the new track is then
                // bound to the returned state.
                AnimationState state = this._animation.CrossFadeQueued(name, 0f, QueueMode.PlayNow);
                state.layer = 1;
                this._currentTrack.setAnimation(state);
                this.checkWeightScale();
            }
        }
        else if (this._subTrack != null)
        {
            // The blend path only runs when checkWeightScale reports a usable blend scale;
            // otherwise the old track is destroyed and the new one plays alone at full weight.
            if (this.checkWeightScale())
            {
                this._animation.Play(AnimationPlayMode.Mix);
            }
            else
            {
                this._subTrack.destroy();
                this._currentTrack._blendWeight = 1f;
                this._animation.Play(AnimationPlayMode.Stop);
            }
        }
        else
        {
            this._animation.Play(AnimationPlayMode.Stop);
        }
        // The component is added on demand, so it exists after the first addTrack whatever the
        // path; slot 0 gets the current clip and slot 1 the sub clip, both nulled first so stale
        // clips never remain.
        utlBattleSystemClipInfo component = this._animation.gameObject.GetComponent<utlBattleSystemClipInfo>();
        if (component == null)
        {
            component = this._animation.gameObject.AddComponent<utlBattleSystemClipInfo>();
        }
        component._clip[0] = null;
        component._clip[1] = null;
        if (this._currentTrack != null)
        {
            component._clip[0] = this._currentTrack._clip;
        }
        if (this._subTrack != null)
        {
            component._clip[1] = this._subTrack._clip;
        }
    }

    /// <summary>
    /// Drops any blend and starts the given track at an explicit time; the track must not be null,
    /// because setup is called on it directly.
    /// </summary>
    public void setForceTrackAndTime(utlBattleSystemBattleTrack track, float time)
    {
        if (this._subTrack != null)
        {
            this._subTrack.destroy();
            this._subTrack = null;
        }
        this._currentTrack = track;
        this._currentTrack.setup(time);
        this._animation.Play();
    }

    /// <summary>
    /// Destroys both tracks, then zeroes weight and time on every state and disables it, so a later
    /// track starts from a neutral pose.
    /// </summary>
    public void clearTrack()
    {
        if (this._currentTrack != null)
        {
            this._currentTrack.destroy();
            this._currentTrack = null;
            if (this._subTrack != null)
            {
                this._subTrack.destroy();
                this._subTrack = null;
            }
        }
        if (this._animation != null)
        {
            foreach (AnimationState state in this._animation)
            {
                state.weight = 0f;
                state.time = 0f;
                state.enabled = false;
            }
            this._animation.Stop();
        }
    }

    /// <summary>
    /// Callers only reach this with a non-null sub track, since _subTrack is used without a check.
    /// </summary>
    private bool checkWeightScale()
    {
        if (this._currentTrack == null)
        {
            return false;
        }
        float f = this._subTrack.calcWeightScale();
        // The blend is accepted only above about one-sixtieth; then both tracks share the scale,
        // the sub track starts at full weight and the current one at zero, so the blend moves
        // weight from old to new.
        if (f > 0.016667f)
        {
            this._subTrack._blendWeightScale = f;
            this._currentTrack._blendWeightScale = f;
            this._subTrack._isBlendIn = false;
            this._subTrack._blendWeight = 1f;
            this._currentTrack._blendWeight = 0f;
            return true;
        }
        return false;
    }
}
