// Stand-in for the Unity engine's MonoBehaviour (no engine runs here).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;

		// Runs the routine up to its first yield now; the rest follows frame by frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineCore.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			EngineCore.StopCoroutines(this, c => true);
		}

		// Calls the named method (any access, no arguments) after time seconds of game time.
		public void Invoke(string methodName, float time)
		{
			EngineCore.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineCore.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			EngineCore.CancelInvokes(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
