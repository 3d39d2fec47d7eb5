/*
 * Plays the game's sound effects by name, on the "SoundFXManager" object that the house and the
 * mini-games find by name. Each effect gets its own AudioSource on this object the first time it
 * is played, with the clip "Sounds/<name>", so an effect can be stopped by name and a looping one
 * (the metal detector's beeping) keeps going until then. fxVolume is the volume of every effect;
 * the music volume is kept for the mini-games that turn the music down and back up.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundFXManager : MonoBehaviour
{
	private Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();
	private float _fxVolume = 1.0f;
	private float _musicVolume = 1.0f;

	public float fxVolume
	{
		get { return _fxVolume; }
		set
		{
			_fxVolume = value;
			foreach (AudioSource source in _sources.Values)
			{
				source.volume = value;
			}
		}
	}

	public float GetMusicVolume()
	{
		return _musicVolume;
	}

	public void SetMusicVolume(float v)
	{
		_musicVolume = v;
	}

	public void PlaySound(string name)
	{
		PlaySound(name, false);
	}

	public void PlaySound(string name, bool loop)
	{
		AudioSource source;
		if (!_sources.TryGetValue(name, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
			_sources[name] = source;
		}
		source.loop = loop;
		source.volume = _fxVolume;
		source.Play();
	}

	public void stopSound(string name)
	{
		AudioSource source;
		if (_sources.TryGetValue(name, out source))
		{
			source.Stop();
		}
	}
}
