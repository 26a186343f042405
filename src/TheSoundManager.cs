/*
 * Plays one-shot sound effects through a single AudioSource on a persistent singleton. LIST_SOUND
 * is indexed by casting a SOUND value to int, so the list must follow the enum's order.
 * AutoUpdateSoundToList builds it that way from the editor. The mute flag lives on the AudioSource
 * and is saved to PlayerPrefs under "Sound" and broadcast through TheEventManager whenever it is
 * set. Awake must run before any playback, because it fetches the AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TheSoundManager : MonoBehaviour {

	public static TheSoundManager Instance;

	private AudioSource m_audioSource;

	[Header("LIST SOUND")]
	public List<SOUND_CONFIG> LIST_SOUND;	

	public enum SOUND{
		ui_click_next,
		ui_click_back,
        ui_victory,
        ui_gameover,
        ui_highscore,
        ui_show_popup,
        ui_use_weapon,
        ui_use_hat,
        ui_use_shield,
        ui_use_armor,
        ui_step_coin,
        ui_start_battle,

		sfx_support_morehp,
        sfx_support_freeze,
        sfx_support_shield,
        sfx_support_super_arrow,

		sfx_coin,
		sfx_throw_arrow,
		sfx_hit_body,
		sfx_headshot,
		sfx_axe,
		sfx_fireball,
		sfx_weapon_hit_weapon,
		sfx_weapon_hit_ground,
		sfx_soldier_die,
		sfx_ice_break,
		sfx_human_die,
		sfx_hit_enemy_ground,
		sfx_explosion,
		sfx_enemy_appear,

		sfx_body_blood_8,
		sfx_body_blood_7,
		sfx_body_blood_6,
		sfx_body_blood_5,
		sfx_body_blood_4,
		sfx_body_blood_3,
		sfx_body_blood_2,
		sfx_body_blood_1,

		sfx_hit_hat,
		sfx_hit_shield,

		sfx_drop_hat,
		sfx_drop_shield,

	}

	[System.Serializable]
	public struct SOUND_CONFIG{
		public SOUND eSound;
		public AudioClip auAudioClip;
	}

	/// <summary>
	/// Destroy takes effect only at the end of the frame, so the remaining lines of Awake still run
	/// on a duplicate instance.
	/// </summary>
	void Awake () {

		if(Instance == null)
		{
			Instance = this;
		}else{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);

		m_audioSource = GetComponent<AudioSource> ();
		// Assigning through the setter rewrites the saved value and posts OnSoundOnOff at startup.
		Mute = GetValueMuteFormData ();
	}

	/// <summary>
	/// Reads and writes AudioSource.mute directly, so it needs an AudioSource on the same
	/// GameObject.
	/// </summary>
	public bool Mute {
		get {
			return m_audioSource.mute;
		}
		set {
			m_audioSource.mute = value;
			if (m_audioSource.mute) {
				PlayerPrefs.SetString ("Sound", "off");
			} else {
				PlayerPrefs.SetString ("Sound", "on");
			}

			PlayerPrefs.Save ();

			TheEventManager.PostGameEvent_OnSoundOnOff ();
		}
	}

	/// <summary>
	/// Only a stored "off" mutes the source. Any other stored value, or no stored value, leaves
	/// sound on.
	/// </summary>
	private bool GetValueMuteFormData(){
		if(PlayerPrefs.GetString("Sound") == "off" && transform != null)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// Depends on list order matching the enum, for example sfx_coin at its enum position. An index
	/// out of range or a missing entry throws, and the empty catch discards that exception so
	/// nothing plays.
	/// </summary>
	public void PlaySound(SOUND _sound){
		try{
			if (Instance) {
				m_audioSource.PlayOneShot (LIST_SOUND [(int)_sound].auAudioClip);
			}
		}catch{
			
		}

	}	

    /// <summary>
    /// Delay is counted in unscaled time by WaitForSecondsRealtime, so a Time.timeScale of 0 does
    /// not hold it back. The coroutine stops if this object is disabled or destroyed.
    /// </summary>
    public void PlaySound(SOUND _sound, float _timeDelay)
    {
        StartCoroutine(IePlaySound(_sound, _timeDelay));
    }

	IEnumerator IePlaySound(SOUND _sound, float _time)
	{
		yield return new WaitForSecondsRealtime (_time);
		PlaySound (_sound);
	}	

	public void PlayHumanHitWeapon()
	{
		// Integer Random.Range excludes its maximum, so r is 1–8 and each case is equally likely.
		int r = Random.Range (1, 9);
		switch(r)
		{
		case 1:
			PlaySound (SOUND.sfx_body_blood_1);
			break;
		case 2:
			PlaySound (SOUND.sfx_body_blood_2);
			break;
		case 3:
			PlaySound (SOUND.sfx_body_blood_3);
			break;
		case 4:
			PlaySound (SOUND.sfx_body_blood_4);
			break;
		case 5:
			PlaySound (SOUND.sfx_body_blood_5);
			break;
		case 6:
			PlaySound (SOUND.sfx_body_blood_6);
			break;
		case 7:
			PlaySound (SOUND.sfx_body_blood_7);
			break;
		case 8:
			PlaySound (SOUND.sfx_body_blood_8);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Runs from the component's context menu in the Inspector and rebuilds the list in enum order.
	/// For example, sfx_coin loads "Sounds/sfx_coin" from a Resources folder, and a missing file
	/// leaves that entry's clip null.
	/// </summary>
	[ContextMenu("Auto update sound to list")]
	public void AutoUpdateSoundToList(){

		LIST_SOUND.Clear ();

		int iTotalSound = System.Enum.GetNames (typeof(SOUND)).Length;

		for (int i = 0; i < iTotalSound; i++) {

			SOUND_CONFIG _soundData = new SOUND_CONFIG ();
			_soundData.eSound = (SOUND)i;
			_soundData.auAudioClip = Resources.Load<AudioClip> ("Sounds/" + _soundData.eSound.ToString ());

			LIST_SOUND.Add (_soundData);

		}

	}

	/// <summary>
	/// Compares against AudioSource.clip only, which PlayOneShot does not assign, so sounds started
	/// by PlaySound are not detected here.
	/// </summary>
	public bool CheckPlayingSound(SOUND _sound){
		if (m_audioSource.clip != null && m_audioSource.clip.name == _sound.ToString()) {
			return true;
		}
		return false;
	}

}
