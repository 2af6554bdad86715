// Stand-in for the engine's legacy animation (Animation, AnimationState, AnimationClip, AnimationEvent).
// Not the real engine: clips only keep time and fire their events; no pose is computed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationPlayMode { Stop = 0 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// In the engine, length comes from the clip's curves and is read-only; here whoever builds
		/// the clip sets it.
		/// </summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> _states = new List<AnimationState>();
		private bool _woken;

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get { return _states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			_states.RemoveAll(s => s.name == newName);
			_states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = _states.Find(x => x.clip == clip);
			if (s == null) AddClip(clip, clip.name);
			return Play(s == null ? clip.name : s.name);
		}

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			Wake();
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			// Every other state stops whatever the mode, as there are no layers here; in the
			// engine, StopSameLayer leaves states on other layers running.
			foreach (AnimationState o in _states)
				if (o != s) StopState(o);
			s.enabled = true;
			return true;
		}

		public bool Play(string animation, AnimationPlayMode mode) { return Play(animation); }

		// No blending here: the clip takes over at once, keeping its time when already playing.
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
		}

		public void Stop()
		{
			Wake();
			foreach (AnimationState s in _states) StopState(s);
		}

		public void Stop(string name)
		{
			Wake();
			AnimationState s = this[name];
			if (s != null) StopState(s);
		}

		public void Rewind()
		{
			Wake();
			foreach (AnimationState s in _states) s.time = 0f;
		}

		public void Rewind(string name)
		{
			Wake();
			AnimationState s = this[name];
			if (s != null) s.time = 0f;
		}

		// Nothing is posed, so sampling has no effect.
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(_states).GetEnumerator(); }

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		// The default clip starts when the object turns on, before any call made to it after that.
		void Wake()
		{
			if (_woken) return;
			_woken = true;
			// There is no playAutomatically switch here, so a set default clip always starts; the
			// engine does this only while that switch is on.
			if (clip != null) Play();
		}

		internal override void AfterClone()
		{
			base.AfterClone();
			_woken = false;
			List<AnimationState> old = _states;
			_states = new List<AnimationState>();
			foreach (AnimationState s in old) AddClip(s.clip, s.name);
		}

		internal static void AdvanceAll(float deltaTime)
		{
			foreach (GameObject go in EngineHost.Live())
			{
				Animation a = go == null ? null : go.GetComponent<Animation>();
				if (a == null) continue;
				if (!go.active || !a.enabled) { a._woken = false; continue; }
				a.Wake();
				if (deltaTime != 0f) a.Advance(deltaTime);
			}
		}

		void Advance(float deltaTime)
		{
			List<AnimationEvent> fired = new List<AnimationEvent>();
			foreach (AnimationState s in new List<AnimationState>(_states))
				if (s.enabled) Step(s, deltaTime * s.speed, fired);
			foreach (AnimationEvent e in fired)
				if (this != null) gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
		}

		void Step(AnimationState s, float dt, List<AnimationEvent> fired)
		{
			if (dt == 0f) return;
			float len = s.length, a = s.time, b = a + dt;
			bool loop = s.wrapMode == WrapMode.Loop && len > 0f;
			bool end = false;
			if (!loop && (b >= len || b <= 0f))
			{
				b = Mathf.Clamp(b, 0f, len);
				end = s.wrapMode != WrapMode.ClampForever;
			}
			s.time = b;
			List<AnimationEvent> evs = new List<AnimationEvent>(s.clip.events);
			evs.Sort((x, y) => x.time.CompareTo(y.time));
			float lo = Math.Min(a, b), hi = Math.Max(a, b);
			int k0 = loop ? (int)Math.Floor(lo / len) : 0, k1 = loop ? (int)Math.Floor(hi / len) : 0;
			for (int k = k0; k <= k1; k++)
				foreach (AnimationEvent e in evs)
				{
					float u = k * len + e.time;
					bool pass = dt > 0f ? (a < u || (a == 0f && u == 0f)) && u <= b : b <= u && u < a;
					if (pass) fired.Add(e);
				}
			if (end) StopState(s);
		}
	}
}
