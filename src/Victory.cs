/*
 * Runs the victory popup. OnEnable advances the level, adds a score-based coin gift, records any
 * new high score and saves, then greys out Continue and Menu and starts IeAnimation. IeAnimation
 * counts up the high score and the coins using real-time waits, then re-enables the buttons, shows
 * the ray and the watch-ads button, and opens the rate popup on every tenth level. Continue and
 * Menu load a scene and, past level 3, show an ad. While the popup is enabled, HandleX2Giftcoin
 * listens on OnX2Coin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Victory : MonoBehaviour
{
    [SerializeField]
    Button buContinue;
    [SerializeField]
    Button buWatchAds;
    [SerializeField]
    Button buMenu;
    [SerializeField]
    Text txtLevel;
    [SerializeField]
    Text txtScore;
    [SerializeField]
    Text txtBest;
    [SerializeField]
    Text txtCoinGift;
    [SerializeField]
    GameObject m_animatorPopup;
    [SerializeField]
    GameObject objRay;
    [SerializeField]
    GameObject objHighscoreIcon;

    /// <summary>
    /// Set once per OnEnable. IeAnimation and HandleX2Giftcoin both read it.
    /// </summary>
    int iCoinGift;
    bool bNewHighscore;
    int iOldHighscore, iNewHighscore;

    /// <summary>
    /// Blocks Continue and Menu until IeAnimation finishes. Watch Ads is hidden for that time
    /// instead.
    /// </summary>
    bool bCanClickButton;
    /// <summary>
    /// Taken from Continue's label and later restored to both labels.
    /// </summary>
    Color m_ColorButtonText;

    private void Start()
    {
        buContinue.onClick.AddListener(() => SetButton(buContinue));
        buWatchAds.onClick.AddListener(() => SetButton(buWatchAds));
        buMenu.onClick.AddListener(() => SetButton(buMenu));
    }

    void SetButton(Button _bu)
    {
        if (_bu == buContinue)
        {
            if (!bCanClickButton) return;

            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Gameplay);
            // CURRENT_LEVEL was already raised in OnEnable, so winning level 3 makes it 4 and
            // shows the ad.
            if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL > 3)
            {
                UIData._Instance.ShowAd();
            }

        }
        else if (_bu == buWatchAds)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            UIData._Instance.viewstate = 7;
            UIData._Instance.IeVideoAdsSeccefull(7);
            // Hiding the button after one press allows the reward to be asked for only once per
            // showing of the popup.
            buWatchAds.gameObject.SetActive(false);
        }
        else if (_bu == buMenu)
        {
            if (!bCanClickButton) return;
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Menu);
            if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL > 3)
            {
                UIData._Instance.ShowAd();
            }
        }
    }
    private void OnEnable()
    {
        // Runs on every enable. The level label subtracts 1 to show the level just won.
        TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL += 1;
        objHighscoreIcon.SetActive(false);
        objRay.SetActive(false);
        buWatchAds.gameObject.SetActive(false);
        // This must be read before the labels are greyed below; otherwise gray would be saved and
        // restored.
        m_ColorButtonText = buContinue.GetComponentInChildren<Text>().color;
        buContinue.image.color = Color.gray;
        buMenu.image.color = Color.gray;
        buContinue.GetComponentInChildren<Text>().color = Color.gray;
        buMenu.GetComponentInChildren<Text>().color = Color.gray;
        bCanClickButton = false;
        TheEventManager.OnX2Coin += HandleX2Giftcoin;
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_show_popup);
        iCoinGift = GameMath.CalcGiftcoin(TheLevel.Instance.iPlayerScore);
        // The coins are added and saved before any animation, so the counting animation only
        // changes what is shown.
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin += iCoinGift;
        bNewHighscore = false;
        txtCoinGift.text = "";
        txtLevel.text = "LEVEL " + (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL - 1);
        txtBest.text = "最高: " + TheDataManager.Instance.THE_DATA_PLAYER.HIGH_SCORE;
        txtScore.text = "分数: " + TheLevel.Instance.iPlayerScore;
        // The comparison is strict, so a score equal to the old best is not a new high score.
        if (TheDataManager.Instance.THE_DATA_PLAYER.HIGH_SCORE < TheLevel.Instance.iPlayerScore)
        {

            iOldHighscore = TheDataManager.Instance.THE_DATA_PLAYER.HIGH_SCORE;
            iNewHighscore = TheLevel.Instance.iPlayerScore;
            TheDataManager.Instance.THE_DATA_PLAYER.HIGH_SCORE = iNewHighscore;
            bNewHighscore = true;

        }
        TheDataManager.Instance.SaveDataPlayer();
        StartCoroutine(IeAnimation());
    }

    IEnumerator IeAnimation()
    {
        int _stepToAdd;
        if (bNewHighscore)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            objHighscoreIcon.SetActive(true);
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_highscore);
            yield return new WaitForSecondsRealtime(1f);
            int iTotalScore = iNewHighscore - iOldHighscore;
            // The count shows only the gain. With an old best of 100 and a new one of 250, the
            // steps show 15, 30 … 150, and then the text below sets 250.
            int _stepScore = iTotalScore / 10;
            _stepToAdd = 0;
            for (int i = 0; i < 10; i++)
            {
                if (_stepToAdd >= iTotalScore) break;
                _stepToAdd += _stepScore;
                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_step_coin);
                txtBest.text = "最高: " + _stepToAdd;
                yield return new WaitForSecondsRealtime(0.08f);
            }
            txtBest.text = "最高: " + iNewHighscore;
        }

        yield return new WaitForSecondsRealtime(0.5f);
        // At most 20 ticks. A gift of 130 steps by 6 and reaches 120, and the text after the loop
        // sets 130. A gift of 8 steps by 1 over 8 ticks.
        int _stepJump = 20;
        if (iCoinGift <= _stepJump)
        {
            _stepJump = iCoinGift;
        }
        int _step = iCoinGift / _stepJump;
        int _coin = 0;
        _stepToAdd = 0;
        while (_stepToAdd < _stepJump)
        {
            if (_coin < iCoinGift)
            {
                _coin += _step;
            }
            else
            {
                _coin = iCoinGift;
                break;
            }
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_step_coin);
            txtCoinGift.text = "+" + _coin;
            yield return new WaitForSecondsRealtime(0.08f);
            _stepToAdd++;
        }
        txtCoinGift.text = "+" + iCoinGift;
        yield return new WaitForSecondsRealtime(0.8f);
        TheEventManager.PostGameEvent_OnUpdateInfo();
        // Turning the object off and on again restarts its animation.
        m_animatorPopup.SetActive(false);
        m_animatorPopup.SetActive(true);
        bCanClickButton = true;
        buContinue.image.color = Color.white;
        buMenu.image.color = Color.white;
        buContinue.GetComponentInChildren<Text>().color = m_ColorButtonText;
        buMenu.GetComponentInChildren<Text>().color = m_ColorButtonText;
        objRay.SetActive(true);
        buWatchAds.gameObject.SetActive(true);

        // This uses the level after it was raised. Winning level 9 makes it 10, which opens the
        // rate popup.
        if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL > 1 && TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL % 10 == 0)
        {
            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.rate);
        }
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        yield return new WaitForSecondsRealtime(0.2f);
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_victory);
    }
    /// <summary>
    /// Adds the gift a second time, so the total earned becomes twice iCoinGift, which the label
    /// then shows.
    /// </summary>
    void HandleX2Giftcoin()
    {
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin += iCoinGift;
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        txtCoinGift.text = "+" + (iCoinGift * 2);
        TheEventManager.PostGameEvent_OnUpdateInfo();
    }
    /// <summary>
    /// Matches the subscription made in OnEnable, so a disabled popup no longer adds coins.
    /// </summary>
    private void OnDisable()
    {
        TheEventManager.OnX2Coin -= HandleX2Giftcoin;
    }
}
