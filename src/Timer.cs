/*
 * A one-shot countdown in game time, added to an object with AddComponent(typeof(Timer)). Set call
 * and delay (seconds), then start(): once delay seconds of frames have run it stops and calls call
 * once. stop() pauses the countdown and start() resumes it; reset() puts it back to zero. A timer
 * that should repeat is reset and started again from inside its call, so it stops before calling.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	public BraveBexUtils.Action<Timer> call;
	public float delay;

	private float _elapsed;
	private bool _running;

	public void start()
	{
		_running = true;
	}

	public void stop()
	{
		_running = false;
	}

	public void reset()
	{
		_elapsed = 0;
	}

	/// <summary>
	/// How much of the delay has run, from 0 to 1.
	/// </summary>
	public float getTimeAsPercent()
	{
		if (delay <= 0)
		{
			return 1;
		}
		if (_elapsed >= delay)
		{
			return 1;
		}
		return _elapsed / delay;
	}

	private void Update()
	{
		if (!_running)
		{
			return;
		}

		_elapsed += Time.deltaTime;
		if (_elapsed >= delay)
		{
			_running = false;
			if (call != null)
			{
				call(this);
			}
		}
	}
}
