// Stands in for Unity's built-in components and assets: rendering, colliders, camera, audio, animation, particles and text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// ----- rendering -----

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;

		public Material material
		{
			// Returns the first material itself, the same object sharedMaterial gives. Unity's
			// renderer.material instead makes this renderer its own copy on first access, so here
			// a change reaches every holder of that Material.
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}

		public Material sharedMaterial { get { return material; } set { material = value; } }
		/// <summary>
		/// Hands out the stored array itself, so writing to its slots changes the renderer. Unity's
		/// getter returns a copy of the array.
		/// </summary>
		public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	// Shader properties are kept by name.
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material(string name)
		{
			this.name = name;
		}

		public Material(Material source)
		{
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : default(Color); }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public float GetFloat(string propertyName) { float f; return m_Floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }

		internal override void AfterClone()
		{
			m_Colors = new Dictionary<string, Color>(m_Colors);
			m_Floats = new Dictionary<string, float>(m_Floats);
			m_Textures = new Dictionary<string, Texture>(m_Textures);
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset(string name, string text)
		{
			this.name = name;
			m_Text = text ?? "";
		}

		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}

	// ----- camera -----

	// A plain projection over Screen.width x Screen.height (perspective by fieldOfView, or orthographic by orthographicSize).
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public Color backgroundColor;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get {
				foreach (GameObject go in HeadlessEngine.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		[Obsolete("Use Camera.main")]
		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// Uses only fieldOfView or orthographicSize over the whole screen, without the clip
		/// planes, viewport rect or projection matrix of Unity's camera. A point at depth 0 is
		/// treated as 1e-5 in front.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
			float w = Screen.width, h = Screen.height, aspect = w / h;
			float sx, sy;
			if (orthographic) {
				sx = v.x / (orthographicSize * aspect);
				sy = v.y / orthographicSize;
			} else {
				float f = 1f / (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
				float z = v.z != 0f ? v.z : 1e-5f;
				sx = v.x * f / aspect / z;
				sy = v.y * f / z;
			}
			return new Vector3((sx * 0.5f + 0.5f) * w, (sy * 0.5f + 0.5f) * h, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float w = Screen.width, h = Screen.height, aspect = w / h;
			float sx = (position.x / w - 0.5f) * 2f, sy = (position.y / h - 0.5f) * 2f;
			Vector3 v;
			if (orthographic) {
				v = new Vector3(sx * orthographicSize * aspect, sy * orthographicSize, position.z);
			} else {
				float f = 1f / (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
				v = new Vector3(sx * position.z * aspect / f, sy * position.z / f, position.z);
			}
			Transform t = transform;
			return t.position + t.rotation * v;
		}
	}

	// ----- audio -----

	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	// Plays nothing; isPlaying is true for the clip's length after Play (or until Stop) and always while looping.
	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		bool m_Playing;
		double m_StartedAt;

		// As in Unity, a new clip stops the source.
		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; m_Playing = false; }
		}

		public bool isPlaying
		{
			get {
				if (!m_Playing || clip == null)
					return false;
				// pitch plays no part: the source counts as playing for clip.length seconds, while
				// in Unity a higher pitch ends the clip sooner.
				return loop || Time.s_Time - m_StartedAt < clip.length;
			}
		}

		public void Play()
		{
			m_Playing = clip != null;
			m_StartedAt = Time.s_Time;
		}

		public void Stop() { m_Playing = false; }
		/// <summary>
		/// Pause is the same as Stop here and keeps no position; a later Play starts the clip timer
		/// over. In Unity, UnPause resumes where the clip paused.
		/// </summary>
		public void Pause() { m_Playing = false; }
		/// <summary>
		/// PlayOneShot does nothing here and leaves isPlaying unchanged, while Unity plays the
		/// clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void OnLive(bool live)
		{
			if (live && playOnAwake && clip != null)
				Play();
			else if (!live)
				Stop();
		}
	}

	// ----- animation -----

	public class AnimationClip : Object
	{
		public AnimationClip()
		{
		}

		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		// Set by the host; 1 s unless told.
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal readonly Animation m_Owner;
		internal float m_TargetWeight;
		internal float m_FadeRate;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Owner = owner;
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal WrapMode Mode
		{
			get {
				if (wrapMode != WrapMode.Default)
					return wrapMode;
				if (m_Owner.wrapMode != WrapMode.Default)
					return m_Owner.wrapMode;
				return clip != null ? clip.wrapMode : WrapMode.Default;
			}
		}
	}

	// States advance while the component is active and enabled: time by speed, weight by cross-fades;
	// Once/Default states stop at their end (and rewind), ClampForever ones hold, Loop/PingPong ones run on.
	public class Animation : Behaviour
	{
		List<AnimationState> m_States = new List<AnimationState>();
		List<string> m_Queue = new List<string>();

		/// <summary>
		/// Nothing plays this clip by itself here. Unity's Animation plays its default clip when
		/// enabled if playAutomatically is on, which it is by default.
		/// </summary>
		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get {
				foreach (AnimationState s in m_States)
					if (s.name == name)
						return s;
				return null;
			}
		}

		// Host: what Unity's inspector list of clips would hold.
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null)
				m_States.Remove(old);
			m_States.Add(new AnimationState(this, clip, newName));
			if (this.clip == null)
				this.clip = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null)
				return false;
			m_Queue.Clear();
			// Halts every other state, since there are no layers or play modes here. By default,
			// Unity's Play stops only animations in the same layer.
			foreach (AnimationState o in m_States)
				if (o != s)
					Halt(o);
			if (!s.enabled)
				s.time = 0f;
			s.enabled = true;
			s.weight = s.m_TargetWeight = 1f;
			s.m_FadeRate = 0f;
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = Find(animation);
			if (s == null)
				return;
			m_Queue.Clear();
			if (fadeLength <= 0f) {
				Play(animation);
				return;
			}
			foreach (AnimationState o in m_States)
				if (o != s && o.enabled) {
					o.m_TargetWeight = 0f;
					o.m_FadeRate = 1f / fadeLength;
				}
			if (!s.enabled) {
				s.enabled = true;
				s.time = 0f;
				s.weight = 0f;
			}
			s.m_TargetWeight = 1f;
			s.m_FadeRate = 1f / fadeLength;
		}

		// Starts once nothing else plays (at once when nothing does).
		public AnimationState CrossFadeQueued(string animation)
		{
			// Returns the state itself and queues its name. Unity's CrossFadeQueued instead
			// creates and returns a new copy of the state for the queued play.
			AnimationState s = Find(animation);
			if (s == null)
				return null;
			if (m_States.Exists(o => o.enabled && o.m_TargetWeight > 0f))
				m_Queue.Add(animation);
			else
				CrossFade(animation);
			return s;
		}

		public void Stop()
		{
			m_Queue.Clear();
			foreach (AnimationState s in m_States)
				Halt(s);
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				Halt(s);
		}

		AnimationState Find(string name)
		{
			AnimationState s = this[name];
			if (s == null)
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}

		static void Halt(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
			s.weight = s.m_TargetWeight = 0f;
			s.m_FadeRate = 0f;
		}

		internal void Tick(float dt)
		{
			foreach (AnimationState s in m_States) {
				if (!s.enabled)
					continue;
				if (s.m_FadeRate > 0f) {
					float step = s.m_FadeRate * dt;
					s.weight = s.weight < s.m_TargetWeight ? Math.Min(s.m_TargetWeight, s.weight + step) : Math.Max(s.m_TargetWeight, s.weight - step);
					if (s.weight == s.m_TargetWeight)
						s.m_FadeRate = 0f;
				}
				if (s.m_TargetWeight == 0f && s.weight <= 0f) {
					Halt(s);
					continue;
				}
				s.time += dt * s.speed;
				WrapMode mode = s.Mode;
				if (mode == WrapMode.ClampForever) {
					if (s.time > s.length)
						s.time = s.length;
				} else if (mode != WrapMode.Loop && mode != WrapMode.PingPong && s.time >= s.length) {
					Halt(s);
				}
			}
			if (m_Queue.Count > 0 && !m_States.Exists(o => o.enabled && o.m_TargetWeight > 0f)) {
				string next = m_Queue[0];
				m_Queue.RemoveAt(0);
				CrossFade(next);
			}
		}

		internal override void AfterClone()
		{
			List<AnimationState> source = m_States;
			m_States = new List<AnimationState>();
			m_Queue = new List<string>();
			foreach (AnimationState s in source) {
				var copy = new AnimationState(this, s.clip, s.name);
				copy.speed = s.speed;
				copy.wrapMode = s.wrapMode;
				m_States.Add(copy);
			}
		}
	}

	// ----- particles -----

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool enableEmission = true;
		/// <summary>
		/// Starts false and stays true until Stop. Unity's particle systems play on awake by
		/// default, and a non-looping one stops after its duration.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
