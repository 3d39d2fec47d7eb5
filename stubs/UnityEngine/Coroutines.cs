// Stand-in for the Unity engine's yield instructions, Coroutine, AsyncOperation and WWW (no engine runs here).
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _done;
		internal object _wait;
		internal int _yieldSerial;
		internal double _resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_stack.Push(routine);
		}
	}

	// Resumes the coroutine once this much game time has passed.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	// Resumes the coroutine at the end of the frame, after LateUpdate.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float _progress;
		internal bool _isDone;

		public float progress { get { return _progress; } }
		public bool isDone { get { return _isDone; } }
		public int priority { get; set; }
	}

	// There is no network: a file:// url, or a path under Resources, is read from disk; anything
	// else fails with the error "no network". Either way it is done at once.
	public class WWW : YieldInstruction
	{
		private readonly string _url;
		private readonly string _text = "";
		private readonly string _error;

		public WWW(string url)
		{
			_url = url;
			string path = null;
			if (url != null && url.StartsWith("file://"))
				path = url.Substring("file://".Length);
			else if (url != null && !url.Contains("://"))
				path = Path.Combine(Resources.Folder, url);
			if (path != null && File.Exists(path))
				_text = File.ReadAllText(path);
			else
				_error = path == null ? "no network" : "file not found: " + url;
		}

		public string url { get { return _url; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string text { get { return _text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(_text); } }
		public string error { get { return _error; } }

		public void Dispose()
		{
		}
	}
}
