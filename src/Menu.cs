/*
 * Drives the main menu: it toggles the about, gift and exit panels, loads the SelectCar scene to
 * start play, and grants coin rewards. Three one-time rewards (rewarded video, social profile,
 * store comment) are remembered as marker strings in PlayerPrefs, read once in Start into flags
 * that each reward method checks first. The repeatable menu ad is gated by GiftTimer instead,
 * whose countdown Update displays and whose limit DoneMenuAd restarts.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Text txtMenuAdTimer;
    public Image aboutPanel, giftPanel, exitPanel;
    public RewardMessage rewardMessage;
    public CoinPanel coinPanel;

    private bool videoGift, instaGift, voteGift;
    private int counter;

    /// <summary>
    /// timeScale is global, so it is reset here in case another scene changed it. Each flag is true
    /// only when its key holds the exact marker its reward method writes.
    /// </summary>
    private void Start()
    {
        Time.timeScale = 1;
        videoGift = false;
        instaGift = false;
        voteGift = false;
        if (PlayerPrefs.GetString("r16") == "(*")
            videoGift = true;
        if (PlayerPrefs.GetString("r15") == "*)")
            instaGift = true;
        if (PlayerPrefs.GetString("r14") == "*))")
            voteGift = true;
    }
    /// <summary>
    /// While the menu ad is limited, the remaining time shows as hh:mm:ss, e.g. 1 h 5 min 9 s gives
    /// 01:05:09; otherwise the label is empty.
    /// </summary>
    private void Update()
    {
        if (GiftTimer.Instance.MenuGiftLimited)
        {
            TimeSpan timer = GiftTimer.Instance.MenuGiftTimer;
            txtMenuAdTimer.text = string.Format("{0:00}:{1:00}:{2:00}", timer.Hours,timer.Minutes, timer.Seconds);
        }
        else
        {
            txtMenuAdTimer.text = "";
        }
    }

    public void StartGame()
    {
        SceneManager.LoadScene("SelectCar");
    }

    public void Exit()
    {
        exitPanel.gameObject.SetActive(true);
    }
    public void Confirm()
    {
        Application.Quit();
    }
    public void Cancel()
    {
        exitPanel.gameObject.SetActive(false);
    }

    public void AboutDialog(bool status)
    {
        if (status)
            aboutPanel.gameObject.SetActive(true);
        else
            aboutPanel.gameObject.SetActive(false);
    }

    public void GiftDialog(bool status)
    {
        if (status)
            giftPanel.gameObject.SetActive(true);
        else
            giftPanel.gameObject.SetActive(false);
    }

    #region advertise
    /// <summary>
    /// Restarting the limit before crediting 100 coins makes ShowMenuAd refuse another ad until
    /// GiftTimer releases it.
    /// </summary>
    private void DoneMenuAd()
    {
        GiftTimer.Instance.SetMenuGiftLimit();
        rewardMessage.ShowRewardMessage(100);
        coinPanel.AddCoin(100);
        coinPanel.AddCoinAnimation();
    }

    private void FaildMenuAd()
    {

    }
    #endregion

    #region gift

    /// <summary>
    /// The flag and marker are set before anything else, so later presses, in this session or after
    /// a restart, return at once.
    /// </summary>
    public void InstaGift()
    {
        if (instaGift)
            return;
        instaGift = true;
        Application.OpenURL("instagram://user?username=fenneto");
        PlayerPrefs.SetString("r15", "*)");
        giftPanel.gameObject.SetActive(false);
        rewardMessage.ShowRewardMessage(50);
        coinPanel.StartCounterAnimation(50);
    }

    /// <summary>
    /// The video flag is set only in DoneGiftAd, so the gift stays claimable until an ad completes.
    /// </summary>
    public void VideoGift()
    {
        if (videoGift)
            return;
        TaplighHelper.Instance.LoadAd("YOUR_TAPLIGH_UNIT_ID", DoneGiftAd, FaildGiftAd);
    }

    private void DoneGiftAd()
    {
        giftPanel.gameObject.SetActive(false);
        rewardMessage.ShowRewardMessage(50);
        coinPanel.StartCounterAnimation(50);
        PlayerPrefs.SetString("r16", "(*");
        videoGift = true;
    }

    private void FaildGiftAd()
    {
        videoGift = false;
    }

    #endregion

    #region ads

    public void ShowMenuAd()
    {
        if (!GiftTimer.Instance.MenuGiftLimited)
        {
            TaplighHelper.Instance.LoadAd("YOUR_TAPLIGH_UNIT_ID", DoneMenuAd, FaildMenuAd);
        }
    }
    #endregion

    #region vote

    /// <summary>
    /// Only marks the vote as used and opens the store's comment page through Unity's Android Java
    /// bridge; no coins are credited here.
    /// </summary>
    public void Vote()
    {
        if (voteGift)
            return;
        voteGift = true;
        PlayerPrefs.SetString("r14", "*))");

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass Uri = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
        intentObject.Call<AndroidJavaObject>("setData", Uri.CallStatic<AndroidJavaObject>("parse", "myket://comment?id=com.FenneTo.Carwash=com.FenneTo.Carwash"));
        intentObject.Call<AndroidJavaObject>("setPackage", "ir.mservices.market");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);

    }

    #endregion

}
