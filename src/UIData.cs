/*
 * A persistent singleton that bridges to Android. Awake keeps the first instance across scene
 * loads, destroys later copies and caches the current Unity activity in the static s_jo. The other
 * methods call static Java methods through s_jo to show ads and banners, start purchases and quit.
 * viewstate records which reward a video is for: IeVideoAdsSeccefull shows the matching note
 * popup, and viewsuccess grants the reward for the current viewstate. There is also a once-per-day
 * check kept in PlayerPrefs and a percent roll.
 */
using System;
using UnityEngine;

public class UIData : MonoBehaviour
{
    public static UIData _Instance;

    public int Switch;
    /// <summary>
    /// Static, so the activity lookup is shared by every instance and survives the destruction of
    /// duplicate copies.
    /// </summary>
    public static AndroidJavaObject s_jo;

	/// <summary>
	/// Set by callers before a rewarded video, such as the menu's free-coin button setting 1; only
	/// viewsuccess reads it.
	/// </summary>
	public int viewstate=0;

	public GameObject viewnode;
	
    /// <summary>
    /// A duplicate still runs AndroidSingle and the print before it is destroyed, but because s_jo
    /// is already set, no second lookup happens.
    /// </summary>
    void Awake()
    {
        if (_Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _Instance = this;
        }
        else
        {
            if (_Instance != this)
            {
                Destroy(gameObject);
            }
        }
        //软件运行后只有一个存在
        AndroidSingle();
        print("awake");
    }
    public void AndroidSingle()
    {
        // The activity is fetched once; if the lookup returns null, it is logged and left null, so
        // the next Awake tries again.
        if (s_jo == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            s_jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (s_jo == null)
            {
                Debug.LogError("get static object fail***");
                return;
            }
            Debug.Log("jni init finish");
        }
    }
    public void ShowAd()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("showAdInGame");
        Debug.Log("显示广告0");
    }
    public void ShowAdXX()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("showVideoInGame");
        Debug.Log("显示广告1");
    }
    //显示退出广告
    public void ShowAdZS()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("exitGame", "2");
        Debug.Log("显示广告2");
    }
    //显示广告
    public void ShowAdBN()
    {
        Debug.Log("开始调用安卓");
        if (s_jo != null)
        {
            s_jo.CallStatic("showBannerInGame");
        }
        Debug.Log("显示广告3");
    }
    public void hideAdBN()//关闭广告
    {
        Debug.Log("开始调用安卓");
        if (s_jo != null)
        {
            s_jo.CallStatic("hideBannerInGame");
        }
        Debug.Log("显示广告4");
    }
    /// <summary>
    /// Int32.Parse throws on text that is not a whole number, which leaves Switch unchanged.
    /// </summary>
    public void SwitchPay(string _value)
    {
        Switch = Int32.Parse(_value);
        Debug.Log("==========java调用Unity+++++++++==call set ad switchUnity" + _value);
    }
    public void UnityStar()
    {
        s_jo.CallStatic("JavaStar");
        Debug.Log("==========调用java+++++++++==JavaStar");
    }

    public void buyshow(string pid)
    {
        s_jo.CallStatic("startbuy", pid);
    }
    /// <summary>
    /// Keeps every date seen in one PlayerPrefs string separated by '/', and returns true only on
    /// the first call of each date, recording that date. The match is a substring search on
    /// ToLongDateString, which depends on the current culture, and the string grows by one date
    /// each day.
    /// </summary>
    public static bool isNewDay()
    {
        if (!PlayerPrefs.GetString("AllDay").Contains(DateTime.Now.ToLongDateString()))
        {
            string AllDay = PlayerPrefs.GetString("AllDay");
            PlayerPrefs.SetString("AllDay", AllDay + '/' + DateTime.Now.ToLongDateString());
            return true;
        }

        return false;
    }
    public void QuitGame()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("QuitGame");
        Debug.Log("退出游戏");
    }
    void Update()
    {

    }
    //概率算法
    public bool Probability(int _percent)
    {
        if (UnityEngine.Random.Range(1, 101) <= _percent)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
	
	
	
	/// <summary>
	/// Grants the reward for viewstate. 1 gets the free-coin pack; 2 adds one super arrow and one
	/// freeze; 3 also adds more HP; 4 and 5 both add those three plus a shield. Each support grant
	/// saves player data and posts the update event so the menu stats refresh. 6 resumes the
	/// running gameplay, and 7 posts the double-coin event; any other value does nothing.
	/// </summary>
	public void viewsuccess(){
		
		if(viewstate==1)
		{
				TheDataManager.Instance.m_IapMananger.GetIapPack(TheEnumManager.IAP_PACKAGE.pack_FreeCoin).Get();
		}
		
		if(viewstate==2)
		{
				int temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.supper_arrow).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.supper_arrow, temp + 1);

                temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.freeze).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.freeze, temp + 1);

                TheDataManager.Instance.SaveDataPlayer();

                TheEventManager.PostGameEvent_OnUpdateInfo();
		}

        if (viewstate == 3)
        {
				int temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.supper_arrow).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.supper_arrow, temp + 1);

                temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.freeze).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.freeze, temp + 1);

               temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.more_hp).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.more_hp, temp + 1);


                TheDataManager.Instance.SaveDataPlayer();

                TheEventManager.PostGameEvent_OnUpdateInfo();
		}


        if (viewstate == 4)
        {
				int temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.supper_arrow).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.supper_arrow, temp + 1);

                temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.freeze).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.freeze, temp + 1);

               temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.more_hp).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.more_hp, temp + 1);


                temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.shield).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.shield, temp + 1);



                TheDataManager.Instance.SaveDataPlayer();

                TheEventManager.PostGameEvent_OnUpdateInfo();
		}
		
		if (viewstate == 5)
        {
				int temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.supper_arrow).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.supper_arrow, temp + 1);

                temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.freeze).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.freeze, temp + 1);

               temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.more_hp).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.more_hp, temp + 1);


                temp = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(TheEnumManager.SUPPORT.shield).iValue;
                TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(TheEnumManager.SUPPORT.shield, temp + 1);



                TheDataManager.Instance.SaveDataPlayer();

                TheEventManager.PostGameEvent_OnUpdateInfo();
		}
        if (viewstate == 6)
        {
            // Needs the gameplay singleton, so state 6 only works while a gameplay scene is
            // loaded.
            MainCode_Gameplay.Instance.ContinueGame();
        }

        if (viewstate == 7)
        {
            TheEventManager.PostGameEvent_OnX2Coin();
        }

    }


    /// <summary>
    /// Shows the note popup first, then sets its text key for states 1 to 7; any other value leaves
    /// the popup with whatever note it already had. Nothing is granted here.
    /// </summary>
    public void IeVideoAdsSeccefull(int _viewstate)
    {
        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);

        switch (_viewstate)
        {
            case 1:
                Note.SetNote("free_gem");
                break;

            case 2:
                Note.SetNote("gift_1");
                break;

            case 3:
                Note.SetNote("gift_2");
                break;

            case 4:
                Note.SetNote("gift_3");
                break;

            case 5:
                Note.SetNote("gift_4");
                break;
            case 6:
                Note.SetNote("continue_game");
                break;

            case 7:
                Note.SetNote("x2_giftcoin");
                break;
        }
    }
}
