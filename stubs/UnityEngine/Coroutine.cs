// Stand-in for Unity 4's coroutine types (UnityEngine): YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine
// and AsyncOperation, with the runner that resumes coroutines once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	// Resumes after the frame; the stand-in draws nothing, so that is the next frame's coroutine pass.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		static readonly Dictionary<Type, PropertyInfo> s_isDone = new Dictionary<Type, PropertyInfo>();

		internal readonly MonoBehaviour m_owner;
		internal readonly string m_method;
		internal bool m_done;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		double m_until;
		int m_frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			m_owner = owner;
			m_method = method;
			m_stack.Push(routine);
		}

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested.
		internal void Advance()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_done = true;
					return;
				}
				if (m_done)
				{
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0)
					{
						m_done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					m_stack.Push((IEnumerator)y);
					continue;
				}
				m_wait = y;
				m_frame = Time.frameCount;
				if (y is WaitForSeconds)
				{
					m_until = Time.s_time + ((WaitForSeconds)y).m_seconds;
				}
				return;
			}
		}

		bool Ready()
		{
			if (m_wait is Coroutine)
			{
				return ((Coroutine)m_wait).m_done;
			}
			if (Time.frameCount <= m_frame)
			{
				return false;
			}
			if (m_wait == null)
			{
				return true;
			}
			if (m_wait is WaitForSeconds)
			{
				return Time.s_time >= m_until - 1e-6;
			}
			if (m_wait is AsyncOperation)
			{
				return ((AsyncOperation)m_wait).isDone;
			}
			// WWW or anything else with a bool isDone; other objects wait one frame.
			Type t = m_wait.GetType();
			PropertyInfo p;
			if (!s_isDone.TryGetValue(t, out p))
			{
				p = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
				s_isDone[t] = p != null && p.PropertyType == typeof(bool) ? p : null;
				p = s_isDone[t];
			}
			return p == null || (bool)p.GetValue(m_wait);
		}

		internal static void RunAll()
		{
			foreach (Coroutine co in Engine.s_coroutines.ToArray())
			{
				if (!co.m_done && (!Object.Alive(co.m_owner) || !co.m_owner.m_gameObject.IsLive))
				{
					co.m_done = true;
				}
				if (!co.m_done && co.Ready())
				{
					co.Advance();
				}
			}
			Engine.s_coroutines.RemoveAll(c => c.m_done);
		}
	}

	// Completes at the end of the first Step after it was made (scene loads wait for allowSceneActivation).
	public class AsyncOperation : YieldInstruction
	{
		readonly Action m_complete;
		readonly int m_frame;
		internal readonly bool m_isLevel;
		bool m_done;

		internal AsyncOperation(Action complete, bool isLevel)
		{
			m_complete = complete;
			m_isLevel = isLevel;
			m_frame = Time.frameCount;
			allowSceneActivation = true;
			Engine.s_ops.Add(this);
		}

		public bool isDone
		{
			get { return m_done; }
		}

		public float progress
		{
			get { return m_done ? 1f : (allowSceneActivation ? 0f : 0.9f); }
		}

		public int priority { get; set; }

		public bool allowSceneActivation { get; set; }

		internal static void RunAll()
		{
			foreach (AsyncOperation op in Engine.s_ops.ToArray())
			{
				if (Time.frameCount > op.m_frame && op.allowSceneActivation && Engine.s_ops.Remove(op))
				{
					if (op.m_complete != null)
					{
						op.m_complete();
					}
					op.m_done = true;
				}
			}
		}
	}
}
