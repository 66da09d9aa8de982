/*
 * Lazily creates one persistent AudioMain object and records the music and sound clips requested
 * through its static methods. Volumes are stored in PlayerPrefs as integers from 0 to 100 and read
 * back as 0 to 1. A volume of zero makes play requests do nothing, and setting the music volume to
 * zero clears the current music. Delayed sounds run as coroutines on the persistent object, so
 * they survive scene loads.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 背景音乐与音效: 音量保存在 PlayerPrefs 里(0~100),音量为0时不播放
/// </summary>
public class AudioMain : MonoBehaviour
{
	public enum STYLE
	{
		Normal = 0,							//打断正在播的音效
		New = 1,							//另起一路,与正在播的叠加
	}

	public const string AUDIO_NAME_TAG_SHIFT = "Sound/tag_shift";			//切换窗口/标签
	public const string AUDIO_NAME_MASTER_UP = "Sound/master_up";			//领主升级
	public const string AUDIO_NAME_RANK_UP = "Sound/rank_up";				//称号提升
	public const string AUDIO_NAME_ARMYUP = "Sound/army_up";				//兵种升级
	public const string AUDIO_NAME_EQUIP_SUC = "Sound/equip_suc";			//装备成功
	public const string AUDIO_NAME_PUNCH_SUC = "Sound/punch_suc";			//打孔成功
	public const string AUDIO_NAME_STRENGTHEN_SUC = "Sound/strengthen_suc";//强化成功
	public const string AUDIO_NAME_BUILDING_UP = "Sound/building_up";		//建筑升级
	public const string AUDIO_NAME_CLICKBUILDING = "Sound/click_building";	//点击建筑
	public const string AUDIO_NAME_STARTWORK = "Sound/start_work";			//开始生产
	public const string AUDIO_NAME_STOPWORK = "Sound/stop_work";			//生产完成
	public const string MUSIC_BGM_TOWN = "Music/bgm_town";					//城镇音乐
	public const string MUSIC_BGM_WORLD = "Music/bgm_world";				//世界地图音乐

	static AudioMain m_instance = null;

	public AudioClip m_music;				//正在播放的音乐
	public bool m_bLoop;
	public AudioClip m_sound;				//最近播放的音效

	static AudioMain Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("AudioMain");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<AudioMain>();
			}
			return m_instance;
		}
	}

	public static float MusicVolume
	{
		// Defaults to 100, so a fresh install reads 1.0.
		get { return PlayerPrefs.GetInt("MusicVolume", 100) / 100.0f; }
		set
		{
			// Truncated to a whole percent: 0.555 is stored as 55 and reads back as 0.55.
			PlayerPrefs.SetInt("MusicVolume", (int)(value * 100));
			if (value <= 0)
			{
				Instance.m_music = null;
			}
		}
	}

	public static float SoundVolume
	{
		get { return PlayerPrefs.GetInt("SoundVolume", 100) / 100.0f; }
		set { PlayerPrefs.SetInt("SoundVolume", (int)(value * 100)); }
	}

	public static void PlayMusicAudio(string strPath, bool bLoop)
	{
		if (MusicVolume <= 0)
		{
			return;
		}
		// A missing resource yields null, which clears the current music.
		Instance.m_music = Resources.Load(strPath, typeof(AudioClip)) as AudioClip;
		Instance.m_bLoop = bLoop;
	}

	public static void StopMusicAudio()
	{
		Instance.m_music = null;
	}

	public static void PlaySoundAudio(string strPath, STYLE style = STYLE.Normal)
	{
		PlaySoundAudio(Resources.Load(strPath, typeof(AudioClip)) as AudioClip, style);
	}

	public static void PlaySoundAudio(AudioClip clip, STYLE style)
	{
		// Unlike music, a null clip leaves the last sound in place.
		if (SoundVolume > 0 && clip != null)
		{
			Instance.m_sound = clip;
		}
	}

	public static void PlayDelaySoundAudio(string strPath, float fDelay)
	{
		Instance.StartCoroutine(Instance.DelaySound(strPath, fDelay));
	}

	IEnumerator DelaySound(string strPath, float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		// Delayed sounds use STYLE.New, so they layer over a sound that is already playing.
		PlaySoundAudio(strPath, STYLE.New);
	}
}
