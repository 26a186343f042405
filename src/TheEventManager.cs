/*
 * Acts as a static publish/subscribe hub: each static event is paired with a Post method that
 * raises it only when it has subscribers. Events are grouped by payload: none for game-flow
 * changes, a CharacterBase for spawn and death, a CharacterBase plus Arrow for hits, an Arrow or
 * Fireball for projectile life cycle, and a SUPPORT value for activated supports. Posting runs
 * every handler synchronously on the caller's thread in subscription order. An exception in one
 * handler reaches the poster and skips the handlers after it. Because the events are static, they
 * keep subscribers referenced until those subscribers remove themselves.
 */
using UnityEngine;

public class TheEventManager{
	
	#region GAME EVENT

	/// <summary>
	/// Carries no data, so listeners must read any state they need from elsewhere when notified.
	/// </summary>
	public delegate void GameEvent();
	public static event GameEvent OnPlayerShot;
	/// <summary>
	/// The null check matters because raising an event with no subscribers would throw a
	/// NullReferenceException. With the check, posting with no listeners does nothing, and every
	/// Post method below follows the same pattern.
	/// </summary>
	public static void PostGameEvent_OnPLayerShot(){if (OnPlayerShot != null){OnPlayerShot ();}}

	public static event GameEvent OnStartLevel;
	public static void PostGameEvent_OnStartLevel(){if (OnStartLevel != null){OnStartLevel ();}}

	public static event GameEvent OnGameWin;
	public static void PostGameEvent_OnGameWin(){if (OnGameWin != null){OnGameWin ();}}

	public static event GameEvent OnGameOver;
	public static void PostGameEvent_OnGameOver(){if (OnGameOver != null){OnGameOver ();}}

	public static event GameEvent OnShowPopup;
	public static void PostGameEvent_OnShowPopup(){if (OnShowPopup != null){OnShowPopup ();}}

	public static event GameEvent OnHidePopup;
	public static void PostGameEvent_OnHidePopup() { if (OnHidePopup != null) { OnHidePopup(); } }

    /// <summary>
    /// TheSoundManager's Mute setter posts this each time it is assigned, including in its Awake
    /// and when the value does not change.
    /// </summary>
    public static event GameEvent OnSoundOnOff;
    public static void PostGameEvent_OnSoundOnOff() { if (OnSoundOnOff != null) { OnSoundOnOff(); } }

    public static event GameEvent OnMusicOnOff;
    public static void PostGameEvent_OnMusicOnOff() { if (OnMusicOnOff != null) { OnMusicOnOff(); } }

	public static event GameEvent OnUpdateInfo;
	public static void PostGameEvent_OnUpdateInfo() { if (OnUpdateInfo != null) { OnUpdateInfo(); } }

	public static event GameEvent OnHighScore;
	public static void PostGameEvent_OnHighScore(){if (OnHighScore != null){OnHighScore ();}}

	public static event GameEvent OnChangeOutfit;
	public static void PostGameEvent_OnChangeOutfit(){if (OnChangeOutfit != null){OnChangeOutfit ();}}

	public static event GameEvent OnHeadshot;
	public static void PostGameEvent_OnHeadshot(){if (OnHeadshot != null){OnHeadshot ();}}

	public static event GameEvent OnUpdatePlayerHealth;
	public static void PostGameEvent_OnUpdatePlayerHealth() { if (OnUpdatePlayerHealth != null) { OnUpdatePlayerHealth(); } }

	public static event GameEvent OnX2Coin;
	public static void PostGameEvent_OnX2Coin(){if (OnX2Coin != null){OnX2Coin ();}}

	public static event GameEvent OnLoadLevelDone;
	public static void PostGameEvent_OnLoadLevelDone(){if (OnLoadLevelDone != null){OnLoadLevelDone ();}}

	public static event GameEvent OnGetWeaponFromAds;
	public static void PostGameEvent_OnGetWeaponFromAds(){if (OnGetWeaponFromAds != null){OnGetWeaponFromAds ();}}

	#endregion

	#region CHARACTER EVENT
	
	/// <summary>
	/// Passes the character that was born or died to every listener.
	/// </summary>
	public delegate void CharacterEvent(CharacterBase _character);
	public static event CharacterEvent OnCharacterDie;
	public static void PostEnemy_OnCharacterDie(CharacterBase _character){if (OnCharacterDie != null) { OnCharacterDie(_character); }}

	public static event CharacterEvent OnCharacterBorn;
	public static void PostEnemy_OnCharacterBorn(CharacterBase _character){if (OnCharacterBorn != null) { OnCharacterBorn(_character); }}

	/// <summary>
	/// Pairs the character that was struck with the Arrow that struck it, so one handler can read
	/// both.
	/// </summary>
	public delegate void CharacterHitEvent(CharacterBase _character, Arrow _arrow);

	public static event CharacterHitEvent OnWeaponHitHat;
	public static void PostEnemy_OnWeaponHitHat(CharacterBase _character, Arrow _arrow){if (OnWeaponHitHat != null) { OnWeaponHitHat(_character,_arrow); }}

	public static event CharacterHitEvent OnWeaponHitShield;
	public static void PostEnemy_OnWeaponHitShield(CharacterBase _character, Arrow _arrow){if (OnWeaponHitShield != null) { OnWeaponHitShield(_character,_arrow); }}

	public static event CharacterHitEvent OnWeaponHitHeadshot;
	public static void PostEnemy_OnWeaponHitHeadshot(CharacterBase _character, Arrow _arrow){if (OnWeaponHitHeadshot != null) { OnWeaponHitHeadshot(_character,_arrow); }}

	public static event CharacterHitEvent OnWeaponHitBody;
	public static void PostEnemy_OnWeaponHitBody(CharacterBase _character, Arrow _arrow){if (OnWeaponHitBody != null) { OnWeaponHitBody(_character,_arrow); }}

	#endregion

	#region ARROW EVENT

	/// <summary>
	/// Passes the Arrow that was created or is being removed.
	/// </summary>
	public delegate void ArrowEvent(Arrow _arrow);

	public static event ArrowEvent OnNewArrow;
	public static void PostEvent_OnNewArrow(Arrow _arrow){if (OnNewArrow != null) { OnNewArrow(_arrow); }}

	public static event ArrowEvent OnDestroyArrow;
	public static void PostEvent_OnDestroyArrow(Arrow _arrow){if (OnDestroyArrow != null) { OnDestroyArrow(_arrow); }}

	
	#endregion

	#region FIREBALL EVENT

	/// <summary>
	/// Carries the exploding Fireball.
	/// </summary>
	public delegate void FireballEvent(Fireball _fireball);

	public static event FireballEvent OnFireballExplosion;
	public static void PostEvent_FireballExplosion(Fireball _fireball) { if (OnFireballExplosion != null) { OnFireballExplosion(_fireball); } }

	#endregion

	#region SUPPORT EVENT

	/// <summary>
	/// Carries which support was triggered. UnitSupport.Active posts it only after the count has
	/// been decremented and saved and the sound played.
	/// </summary>
	public delegate void SupportEvent(TheEnumManager.SUPPORT _support);

	public static event SupportEvent OnActivedSupport;
	public static void PostSupportEvent_OnActivedSupport(TheEnumManager.SUPPORT _support)
	{
		if (OnActivedSupport != null) { OnActivedSupport(_support); }

		// Logs on every post, even when no handler is subscribed.
		Debug.Log("POST SUPPORT: " + _support.ToString());
	}


	#endregion
}
