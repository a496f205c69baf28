// Stand-in for the Unity engine (not the engine itself): animations are clips of a length that play in scaled time;
// nothing is moved by them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1.0f;
		public bool enabled;
		public WrapMode wrapMode;
		public string name;
		public AnimationClip clip;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;

		internal override void OnClone()
		{
			var copy = new Dictionary<string, AnimationState>();
			foreach (var s in states) copy[s.Key] = new AnimationState { name = s.Key, clip = s.Value.clip, wrapMode = s.Value.wrapMode, speed = s.Value.speed };
			states = copy;
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode };
			if (this.clip == null) this.clip = clip;
		}

		public bool Play()
		{
			if (clip == null) return false;
			foreach (var s in states)
			{
				if (s.Value.clip == clip) return Play(s.Key);
			}
			return false;
		}

		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			// Stop rewinds every state, so playing a clip that is already playing starts it over
			// in this stub; Unity leaves an already playing animation where it is.
			Stop();
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values) { if (s.enabled) return true; }
				return false;
			}
		}

		internal void Tick(float dt)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.wrapMode != WrapMode.Loop && s.time >= s.length)
				{
					s.enabled = false;
					s.time = 0;
				}
			}
		}
	}
}
