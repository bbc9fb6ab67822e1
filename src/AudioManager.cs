using System.Collections.Generic;
using UnityEngine;

public enum enumSoundType
{
	BGM,
	SE,
}

public class AudioManager
{
	public class ClassSound
	{
		public enumSoundType SoundType;
		public AudioSource Source;
	}

	private static AudioManager _Instance = null;
	public static AudioManager Instance
	{
		get
		{
			if(null == _Instance)
			{
				_Instance = new AudioManager();
			}
			return _Instance;
		}
	}

	// One source a set name, clip from Resources/Sound.
	public Dictionary<string, ClassSound> SoundList = new Dictionary<string, ClassSound>();
	private string BGM_Name = string.Empty;

	//----------------------------------------//
	// m_PlayNow plays it at once; otherwise _Play does.
	public void _SetData(string m_Name, enumSoundType m_SoundType, bool m_PlayNow, float m_Volume, bool m_Loop)
	{
		if(false == SoundList.ContainsKey(m_Name))
		{
			ClassSound sound = new ClassSound();
			sound.Source = new GameObject(m_Name).AddComponent<AudioSource>();
			sound.Source.clip = Resources.Load<AudioClip>("Sound/" + m_Name);
			SoundList.Add(m_Name, sound);
		}

		SoundList[m_Name].SoundType = m_SoundType;
		SoundList[m_Name].Source.volume = m_Volume;
		SoundList[m_Name].Source.loop = m_Loop;
		if(enumSoundType.BGM == m_SoundType)
		{
			BGM_Name = m_Name;
		}

		if(m_PlayNow)
		{
			_Play(m_Name);
		}
	}

	//----------------------------------------//
	// A name never set, as the tap sound, is set as an effect played once.
	public void _Play(string m_Name)
	{
		if(false == SoundList.ContainsKey(m_Name))
		{
			_SetData(m_Name, enumSoundType.SE, false, 1f, false);
		}
		SoundList[m_Name].Source.Play();
	}

	//----------------------------------------//
	// m_Destroy also destroys the sources once stopped.
	public void _Stop(enumSoundType m_SoundType, bool m_Destroy)
	{
		foreach(ClassSound sound in SoundList.Values)
		{
			if(m_SoundType == sound.SoundType)
			{
				sound.Source.Stop();
			}
		}

		if(m_Destroy)
		{
			_Destroy(false);
		}
	}

	//----------------------------------------//
	// Stops the effects and goes back to the last BGM set, at that volume.
	public void _StopEffect_PlayBGM(float m_Volume)
	{
		_Stop(enumSoundType.SE, false);

		if(SoundList.ContainsKey(BGM_Name))
		{
			SoundList[BGM_Name].Source.volume = m_Volume;
			if(false == SoundList[BGM_Name].Source.isPlaying)
			{
				SoundList[BGM_Name].Source.Play();
			}
		}
	}

	//----------------------------------------//
	// Destroys the sources that are not playing; m_Playing destroys those still playing too.
	public void _Destroy(bool m_Playing)
	{
		foreach(string name in new List<string>(SoundList.Keys))
		{
			if(m_Playing || false == SoundList[name].Source.isPlaying)
			{
				Object.Destroy(SoundList[name].Source.gameObject);
				SoundList.Remove(name);
			}
		}
	}
}
