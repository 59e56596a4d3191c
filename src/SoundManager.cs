/*
 * Plays looping background music and one-shot effects through two AudioSources, with on/off
 * switches saved in PlayerPrefs. A switch value of 1 means on and any other value means off. The
 * setters save each switch and apply it at once, and _curBgmVolume remembers the current track's
 * volume so that turning music back on restores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	public AudioSource music;
	public AudioSource sound;
	public List<AudioClip> musicList = new List<AudioClip>();
	public List<AudioClip> soundList = new List<AudioClip>();
	public static SoundManager instance;

	private int _isBgMusicOn;
	private int _isSoundOn;

	private float _bgmVolume = 0.5f;
	private float _soundVolume = 1f;
	/// <summary>
	/// Stays 0 until PlayingBackMusic first runs, so switching music on before any track has played
	/// sets the volume to 0.
	/// </summary>
	private float _curBgmVolume;

	public int isBgMusicOn
	{
		get
		{
			return _isBgMusicOn;
		}
		set
		{
			_isBgMusicOn = value;
			PlayerPrefs.SetInt("isBgMusicOn", _isBgMusicOn);
			SetMusicVolume(_isBgMusicOn);
		}
	}
	
	public int isSoundOn
	{
		get
		{
			return _isSoundOn;
		}
		set
		{
			_isSoundOn = value;
			PlayerPrefs.SetInt("isSoundOn", _isSoundOn);
			SetSoundVolume(_isSoundOn);
		}
	}
	
	public float bgmVolume
	{
		get
		{
			return _bgmVolume;
		}
		set
		{
			_bgmVolume = value;
		}
	}
	
	public float soundVolume
	{
		get
		{
			return _soundVolume;
		}
		set
		{
			_soundVolume = value;
		}
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);

		// Assigns the fields directly, bypassing the setters, so nothing is saved or applied here;
		// both switches default to on.
		_isBgMusicOn = PlayerPrefs.GetInt("isBgMusicOn", 1);
		_isSoundOn = PlayerPrefs.GetInt("isSoundOn", 1);
	}

	private void SetMusicVolume(int isOn)
	{
		music.volume = isOn == 1 ? _curBgmVolume : 0;
	}

	private void SetSoundVolume(int isOn)
	{
		sound.volume = isOn == 1 ? soundVolume : 0;
	}

	public void PlayingBackMusic(MusicType type)
	{
		PlayingBackMusic(type, bgmVolume);
	}

	public void PlayingBackMusic(MusicType type, float volume)
	{
		// The check compares by clip name, so asking for the track already loaded neither restarts
		// it nor applies the new volume.
		if (music.clip == null || music.clip.name != musicList[(int)type].name)
		{
			music.loop = true;
			music.clip = musicList[(int)type];
			music.volume = isBgMusicOn == 1 ? volume : 0;
			_curBgmVolume = volume;
			music.Play();
		}
	}
		
	public void PlayingSound(SoundType type = SoundType.BUTTON_CLICK)
	{
		PlayingSound(type, soundVolume);
	}
	
	public void PlayingSound(SoundType type, float volume)
	{
		// With sound off the effect still plays, at volume 0; the list is indexed by the enum
		// value, so soundList must hold an entry for each SoundType.
		sound.PlayOneShot(soundList[(int)type], isSoundOn == 1 ? volume : 0);
	}

	public void StopSound()
	{
		sound.Stop();
	}

	public void ClearSoundList()
	{
		// PlayingSound indexes this list, so it must be refilled before the next effect plays.
		soundList.Clear();
	}
	
	public void StopAllSound()
	{
		music.Stop();
		sound.Stop();
	}

	public void StopBackMusic()
	{
		music.Stop();
	}
}
