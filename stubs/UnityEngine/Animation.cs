// Stand-in for Unity 4's legacy animation (UnityEngine): Animation, AnimationState, AnimationClip,
// AnimationEvent and AnimationCurve. Nothing is sampled; a playing state keeps time over its clip's
// length by wrap mode and fires the clip's events through the object's scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;
		[SerializeField] AnimationClip[] m_Animations = null;		// the clip list a prefab can give
		internal List<AnimationState> m_states;
		List<string> m_queue = new List<string>();

		List<AnimationState> States
		{
			get
			{
				if (m_states == null)
				{
					m_states = new List<AnimationState>();
					foreach (AnimationClip c in m_Animations ?? new AnimationClip[0])
					{
						if (c != null)
						{
							AddClip(c, c.name);
						}
					}
				}
				if (clip != null && !m_states.Exists(s => s.clip == clip))
				{
					AddClip(clip, clip.name);
				}
				return m_states;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return States.Exists(s => s.enabled); }
		}

		public int GetClipCount()
		{
			return States.Count;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				return;
			}
			List<AnimationState> states = m_states ?? States;
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(AnimationClip clip)
		{
			States.RemoveAll(s => s.clip == clip);
		}

		public void RemoveClip(string clipName)
		{
			States.RemoveAll(s => s.name == clipName);
		}

		public bool Play()
		{
			return Play(PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			return clip != null && Play(clip.name, mode);
		}

		public bool Play(AnimationPlayMode mode)
		{
			if (clip == null)
			{
				return false;
			}
			AnimationState s = this[clip.name];
			if (mode == AnimationPlayMode.Stop || s == null)
			{
				return Play(clip.name);
			}
			s.Start();	// Mix and Queue leave the other states playing
			return true;
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in States)
			{
				if (!ReferenceEquals(s, state) && (mode == PlayMode.StopAll || s.layer == state.layer))
				{
					s.Halt();
				}
			}
			state.Start();
			return true;
		}

		// No blending here: a cross-fade switches at once.
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		/// <summary>
		/// The fade length is ignored, and the named state itself is returned rather than a queued
		/// copy as in Unity; a queued name starts only after no state is playing, whatever the
		/// QueueMode other than PlayNow.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				Play(animation);
			}
			else
			{
				m_queue.Add(animation);
			}
			return this[animation];
		}

		public void Stop()
		{
			m_queue.Clear();
			foreach (AnimationState s in States)
			{
				s.Halt();
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.Halt();
			}
		}

		// Nothing is sampled in the stand-in.
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return States.ToArray().GetEnumerator();
		}

		internal override void EngineEnable()
		{
			if (playAutomatically && clip != null)
			{
				Play();
			}
		}

		internal override void EngineUpdate(float dt)
		{
			foreach (AnimationState s in States.ToArray())
			{
				if (s.enabled && m_states.Exists(x => ReferenceEquals(x, s)))
				{
					s.Advance(dt);
				}
			}
			if (m_queue.Count > 0 && !isPlaying && Object.Alive(this))
			{
				string next = m_queue[0];
				m_queue.RemoveAt(0);
				Play(next);
			}
		}

		internal override void EngineAfterClone()
		{
			List<AnimationState> old = m_states;
			m_states = null;
			m_queue = new List<string>(m_queue);
			if (old != null)
			{
				m_states = new List<AnimationState>();
				foreach (AnimationState s in old)
				{
					m_states.Add(s.CopyFor(this));
				}
			}
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		readonly Animation m_owner;
		readonly AnimationClip m_clip;
		int m_run;			// changes on each start/stop, so event handlers that restart the state win
		bool m_fresh;		// just started: an event at the start time fires too

		public bool enabled;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public string name;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_owner = owner;
			m_clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		internal override bool IsAlive
		{
			get { return Object.Alive(m_owner) && m_owner.m_states != null && m_owner.m_states.Exists(s => ReferenceEquals(s, this)); }
		}

		public AnimationClip clip
		{
			get { return m_clip; }
		}

		public float length
		{
			get { return m_clip.length; }
		}

		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}

		internal AnimationState CopyFor(Animation owner)
		{
			return new AnimationState(owner, m_clip, name) { enabled = enabled, time = time, speed = speed, weight = weight, layer = layer, wrapMode = wrapMode, m_fresh = m_fresh };
		}

		internal void Start()
		{
			if (!enabled)
			{
				enabled = true;
				m_fresh = true;
				m_run++;
			}
			weight = 1f;
		}

		internal void Halt()
		{
			enabled = false;
			time = 0;
			m_run++;
		}

		internal void Advance(float dt)
		{
			// A Default wrap mode falls back to the component's wrap mode and then to Once.
			// PingPong is treated like Loop, with time counting on, so nothing here plays the clip
			// backwards.
			WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : m_owner.wrapMode != WrapMode.Default ? m_owner.wrapMode : WrapMode.Once;
			float len = length, from = time, to = time + dt * speed;
			int run = m_run;
			bool fresh = m_fresh;
			m_fresh = false;
			if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0)
			{
				for (int i = 0; i < 1000 && to >= len; i++)
				{
					if (!Fire(from, len, fresh, run))
					{
						return;
					}
					from = 0;
					fresh = true;
					to -= len;
				}
				if (Fire(from, to, fresh, run))
				{
					time = to;
				}
				return;
			}
			if (!Fire(from, Math.Min(to, len), fresh, run))
			{
				return;
			}
			time = to;
			if (to >= len && mode != WrapMode.ClampForever)
			{
				Halt();
			}
		}

		// Fires the events in (from, to] ([from, to] when fresh); false if a handler restarted or
		// stopped this state or destroyed its owner.
		bool Fire(float from, float to, bool fresh, int run)
		{
			foreach (AnimationEvent e in m_clip.m_events.ToArray())
			{
				if ((e.time > from || fresh && e.time == from) && e.time <= to)
				{
					Messages.SendEvent(m_owner.gameObject, e);
					if (run != m_run || !IsAlive)
					{
						return false;
					}
				}
			}
			return true;
		}
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> m_events = new List<AnimationEvent>();
		float m_length;

		// A clip lasts at least until its last event (one built at runtime from events alone has no
		// other length).
		public float length
		{
			get
			{
				float len = m_length;
				foreach (AnimationEvent e in m_events)
				{
					len = Math.Max(len, e.time);
				}
				return len;
			}
			internal set { m_length = value; }
		}

		public float frameRate { get; set; }

		public WrapMode wrapMode { get; set; }

		public AnimationClip()
		{
			frameRate = 60f;
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_events.Add(evt);
		}

		// Curves are not evaluated in the stand-in.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
		}
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions;
	}

	[Serializable]
	public sealed class AnimationCurve
	{
	}
}
