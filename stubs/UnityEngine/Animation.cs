// Stand-in for the Unity engine's legacy Animation: named clips that play for their length of game time (no engine runs here).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal double _startedAt = -1;
		internal bool _playing;

		public string name { get; internal set; }
		public WrapMode wrapMode { get; set; }
		// Seconds of game time one play lasts.
		public float length { get; internal set; }
	}

	public class Animation : Behaviour
	{
		// The clips, as "name" or "name:seconds", comma-separated; a clip lasts 1 s unless given.
		public string clips = "";
		[NonSerialized]
		private Dictionary<string, AnimationState> _states;

		private Dictionary<string, AnimationState> States
		{
			get
			{
				if (_states != null)
					return _states;
				_states = new Dictionary<string, AnimationState>();
				foreach (string entry in (clips ?? "").Split(','))
				{
					string[] parts = entry.Trim().Split(':');
					if (parts[0].Length == 0)
						continue;
					float length = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f;
					_states[parts[0]] = new AnimationState { name = parts[0], length = length };
				}
				return _states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return States.TryGetValue(name, out s) ? s : null;
			}
		}

		// Plays the clip from its start, stopping the others; false for an unknown clip.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			Stop();
			s._playing = true;
			s._startedAt = EngineCore.TimeNow;
			return true;
		}

		// Plays the first clip.
		public bool Play()
		{
			foreach (string name in States.Keys)
				return Play(name);
			return false;
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values)
				s._playing = false;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			if (s == null || !s._playing)
				return false;
			if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever)
				return true;
			return EngineCore.TimeNow + 1e-6 < s._startedAt + s.length;
		}

		public bool isPlaying
		{
			get
			{
				foreach (string name in States.Keys)
				{
					if (IsPlaying(name))
						return true;
				}
				return false;
			}
		}
	}
}
