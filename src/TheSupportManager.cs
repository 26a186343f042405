/*
 * Drives the in-game support buttons, each a UnitSupport with a remaining count, a cooldown and a
 * darkening overlay. Start calls Init on every entry, which loads its count from TheWeaponManager,
 * wires the button and starts the cooldown. Update forwards each frame to every entry to tick the
 * cooldown and refresh the overlay. Pressing a button runs Active: it checks game state and
 * readiness, restarts the cooldown, then decrements and saves the count, plays a sound and posts
 * OnActivedSupport.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TheSupportManager : MonoBehaviour {

    public static TheSupportManager Instance;

	/// <summary>
	/// Keeps the first instance, and later instances are neither stored nor destroyed.
	/// </summary>
	private void Awake()
	{
		if (Instance == null) {
			Instance = this;
		}
	}

	[System.Serializable]
	public class UnitSupport{
		

		public TheEnumManager.SUPPORT eSupport;
		public int iValue;
		[SerializeField]
		private float fTimeDelay = 5;
		public Button buActive;
		public Text txtValue;
		[SerializeField]
		private Image imaBlack;

		private float fCountTime;


		/// <summary>
		/// Setting fCountTime to the full delay means a support cannot be used until one cooldown
		/// passes after Init.
		/// </summary>
		public void Init()
		{
			iValue = TheWeaponManager.Instance.GetSupport (eSupport)._supportData.GetCurrentValue ();
			buActive.onClick.AddListener (() => { Active (); });
			ShowInfo ();
			fCountTime = fTimeDelay;
		}

		public void Active()
		{
			if (!MainCode_Gameplay.Instance.GAME_MANAGER.IsCurrent (GameManager.GAME_STATUS.playing)) {
				return;
			}
				
			if (!IsReady ())
            {
				Debug.Log ("Ohh..");
                return;
            }

			// Before restarting, the cooldown length is replaced with the support's fProccessTime.
			// For example, with 10 the overlay drains from 1 to 0 over ten seconds.
			fTimeDelay = TheWeaponManager.Instance.GetSupport (eSupport)._supportData.fProccessTime;
			fCountTime = fTimeDelay;
            iValue--;		
			ShowInfo ();
			TheWeaponManager.Instance.GetSupport (eSupport)._supportData.SetValue (iValue);
			switch(eSupport)
			{
			case TheEnumManager.SUPPORT.supper_arrow:
				TheSoundManager.Instance.PlaySound (TheSoundManager.SOUND.sfx_support_super_arrow);
				break;
			case TheEnumManager.SUPPORT.freeze:
				TheSoundManager.Instance.PlaySound (TheSoundManager.SOUND.sfx_support_freeze);
				break;
			case TheEnumManager.SUPPORT.more_hp:
				TheSoundManager.Instance.PlaySound (TheSoundManager.SOUND.sfx_support_morehp);
				break;
			case TheEnumManager.SUPPORT.shield:
				TheSoundManager.Instance.PlaySound (TheSoundManager.SOUND.sfx_support_shield);
				break;
			}
			TheEventManager.PostSupportEvent_OnActivedSupport (eSupport);

        }

		/// <summary>
		/// Blocks activation if the character is dead, no uses remain, the cooldown is still
		/// running, or more_hp is requested while FACTOR_HP equals 1.
		/// </summary>
		private bool IsReady()
        {
            if (Character.Instance.isDie)
            {
                return false;
            }
            if (iValue <= 0)
            {
                return false;
            }
            if (fCountTime > 0)
            {
                return false;
            }
			if (eSupport == TheEnumManager.SUPPORT.more_hp && Character.Instance.FACTOR_HP == 1) {
				return false;
			}
            return true;
        }

		/// <summary>
		/// A count of zero or less shows "+" with a fully dark overlay.
		/// </summary>
		private void ShowInfo()
		{
			if (iValue > 0) {
				txtValue.text = iValue.ToString ();
			}else{
				txtValue.text = "+";
				imaBlack.fillAmount = 1;
			}
		}

		/// <summary>
		/// Ticks only while uses remain. The fill is the remaining fraction, for example 2.5 / 5 =
		/// 0.5. A slightly negative fCountTime is clamped to 0 by Image.fillAmount.
		/// </summary>
		public void Update()
		{
			if (iValue > 0) {
				if (fCountTime > 0) {
					fCountTime -= Time.deltaTime;
				}
				imaBlack.fillAmount = fCountTime / fTimeDelay;
			}
			
		}
	}
    public List<UnitSupport> LIST_SUPPORT;

	/// <summary>
	/// Init reads TheWeaponManager.Instance, so that instance must exist by the time Start runs.
	/// </summary>
	void Start () {
		foreach (var item in LIST_SUPPORT) {
			item.Init ();
		}
	}

	/// <summary>
	/// Returns the first entry matching _support by linear search, or null when none matches.
	/// </summary>
	public UnitSupport GetSupport(TheEnumManager.SUPPORT _support)
	{
		foreach (var item in LIST_SUPPORT) {
			if (item.eSupport == _support) {
				return item;
			}
		}
		return null;
	}

	// Update is called once per frame
	void Update () {
		// UnitSupport is not a MonoBehaviour, so Unity never calls its Update and this loop must
		// forward it.
		foreach (var item in LIST_SUPPORT) {
			item.Update ();
		}
	}
}
