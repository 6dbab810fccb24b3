// Stand-in for Unity 4's built-in value-holder components (UnityEngine): AudioSource, AudioClip,
// AudioListener, Camera, Light, Renderer (ParticleRenderer, TrailRenderer), Collider, BoxCollider,
// ParticleSystem and ParticleEmitter. They hold their values and keep time; nothing is drawn or heard.
// A BoxCollider answers Raycast against its box; there is no other physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each component keeps its settings and a clock that EngineUpdate advances by the frame's
	/// delta, while Play, Pause and Stop only set flags; the camera's screen mapping and the box
	/// ray test are the only geometry.
	/// </summary>
	public sealed class AudioClip : Object
	{
		internal float m_length;

		public float length
		{
			get { return m_length; }
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}

	// Plays for the clip's length (forever when looping).
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		bool m_playing;
		float m_time;

		public bool isPlaying
		{
			get { return m_playing; }
		}

		public float time
		{
			get { return m_time; }
			set { m_time = value; }
		}

		public void Play()
		{
			m_playing = clip != null && enabled && gameObject.IsLive;
			m_time = 0;
		}

		public void Stop()
		{
			m_playing = false;
			m_time = 0;
		}

		internal override void EngineEnable()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		internal override void EngineDisable()
		{
			Stop();
		}

		internal override void EngineUpdate(float dt)
		{
			if (m_playing && clip != null)
			{
				m_time += dt * Math.Abs(pitch);
				if (m_time >= clip.length)
				{
					m_playing = loop;
					m_time = loop && clip.length > 0 ? m_time % clip.length : 0;
				}
			}
		}
	}

	public sealed class Camera : Behaviour
	{
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				Camera tagged = Array.Find(all, c => c.tag == "MainCamera");
				// Unity returns null when no enabled camera is tagged MainCamera, but this stub
				// falls back to the first enabled camera.
				return tagged ?? (all.Length > 0 ? all[0] : null);
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Engine.AllObjects)
				{
					if (go.IsLive)
					{
						list.AddRange(Array.FindAll(go.GetComponents<Camera>(), c => c.enabled));
					}
				}
				return list.ToArray();
			}
		}

		// Camera-space point for a screen point at distance z.
		Vector3 ViewPoint(Vector3 p)
		{
			float px = rect.x * Screen.width, py = rect.y * Screen.height;
			float pw = Math.Max(1f, rect.width * Screen.width), ph = Math.Max(1f, rect.height * Screen.height);
			float nx = (p.x - px) / pw * 2f - 1f, ny = (p.y - py) / ph * 2f - 1f;
			float halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * p.z;
			return new Vector3(nx * halfH * pw / ph, ny * halfH, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewPoint(position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
			}
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = new Color(1, 1, 1, 1);
		public float intensity = 1f;
		public float range = 10f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public sealed class ParticleRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		// Hits when the enabled collider's shape lies on the ray within distance (a ray that starts
		// inside it hits at 0); only a BoxCollider has a shape.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float t;
			if (!enabled || !HitDistance(ray, out t) || t > distance)
			{
				return false;
			}
			hitInfo.point = ray.origin + ray.direction * t;
			hitInfo.distance = t;
			hitInfo.collider = this;
			return true;
		}

		internal virtual bool HitDistance(Ray ray, out float t)
		{
			t = 0;
			return false;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public Vector3 center;

		// The ray in the object's space, where the box is center +- size/2; a step of the ray there
		// is still one world unit of distance.
		internal override bool HitDistance(Ray ray, out float t)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
			float[] cs = { center.x, center.y, center.z }, hs = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float lo = cs[i] - hs[i] - os[i], hi = cs[i] + hs[i] - os[i];
				if (ds[i] == 0)
				{
					if (lo > 0 || hi < 0)
					{
						t = 0;
						return false;
					}
					continue;
				}
				float a = lo / ds[i], b = hi / ds[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			t = near;
			return near <= far;
		}
	}

	public sealed class ParticleEmitter : Component
	{
		public bool enabled = true;
	}

	// Plays for its duration (forever when looping); no particles.
	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		bool m_playing;
		bool m_paused;
		float m_time;

		public bool isPlaying
		{
			get { return m_playing && !m_paused; }
		}

		public bool isPaused
		{
			get { return m_paused; }
		}

		/// <summary>
		/// Unity also lets a script set a particle system's time, but this stub only reads it.
		/// </summary>
		public float time
		{
			get { return m_time; }
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (!p.m_playing)
				{
					p.m_time = 0;
				}
				p.m_playing = true;
				p.m_paused = false;
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.m_paused = p.m_playing;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.m_playing = p.m_paused = false;
			}
		}

		internal override void EngineAwake()
		{
			if (playOnAwake)
			{
				Play(false);
			}
		}

		internal override void EngineUpdate(float dt)
		{
			if (m_playing && !m_paused)
			{
				m_time += dt;
				if (!loop && m_time >= duration)
				{
					m_playing = false;
				}
			}
		}
	}
}
