/*
 * Runs timed chores and player rewards for the settings screen. While game time runs, Update ticks
 * every perWorldTime seconds to refresh the ad reward button and count toward an autosave. The ad
 * reward moves through viewAD_Award: ViewAdSuccess sets it from 0 to 1, and GetADAward resets it
 * to -1 after paying out, with a cooldown stamp and a daily cap kept in GameData.Player. Sound,
 * music, autosave, share and review flags live in PlayerPrefs as strings, and the static helpers
 * use the Game and GameUI transforms cached in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

    public static Transform Game;
    public static Transform GameUI;

    public Transform Award;

    // 广告部分
    public static string Index_AdType_Normal = "VIDEO_AD_1";
    public static string Index_AdType_Skill = "VIDEO_AD_2";
    public static string Index_AdType_Manage = "VIDEO_AD_3";
    public static string Index_AdType_Zhen = "VIDEO_AD_4";
    /// <summary>
    /// -1 means nothing to claim; 1 means an ad finished and GetADAward may pay out.
    /// </summary>
    public static int viewAD_Award = -1;

    public static bool IsVungleReady = true;

    private float timekeeping;

    public static string CurAdType = string.Empty;

    float timekeeping_autosave =0;
    #region 检测激活广告
    private void CheckAward()
    {
        // 时间判定
        Award.Find("time").gameObject.SetActive(true);

        // Once the cooldown since the last claim has passed, the stamp is cleared; an empty stamp
        // is what marks the reward as available.
        if (GameData.IsTimeReady(GameData.Player.ADAward_Time, GameDefine.awardTime))
        {
            GameData.Player.ADAward_Time = string.Empty;
        }

        if (GameData.Player.ADAward_Time == string.Empty)
        {
            GameLogic.ShowBtns();
            Award.Find("time").gameObject.SetActive(false);
            if(Award.parent.gameObject.activeSelf&&Award.gameObject.activeSelf)
            {// 只有在QUI打开的时候才会有小红点
                bool isShow = true;
                // The red dot shows only while today's claim count is below the daily cap and both
                // the award panel and its parent are active.
                if (IsADAwardMaxToday())
                {
                    isShow = false;
                }
                Award.Find("tip").gameObject.SetActive(isShow);
            }
        }
        else
        {
            if (Award.parent.gameObject.activeSelf && Award.gameObject.activeSelf)
            {// 只有在QUI打开的时候才会有小红点
                Award.Find("tip").gameObject.SetActive(false);
            }
        }

      

        // The remaining cooldown is awardTime minus the time elapsed since the stamp, formatted by
        // Base.GetCountdown.
        float leftTime = GameDefine.awardTime - GameLogic.GetRealTimeLong(GameData.Player.ADAward_Time);

        Award.Find("time").GetComponent<Text>().text = Base.GetCountdown(leftTime);
    }

    // 查看广告
    public void ViewAd(int viewType)
    {
	}

    // 查看广告成功 获取奖励
    public static void ViewAdSuccess()
    {
        // Only state 0 advances, to 1, and refreshes the open award window; any other state is
        // left unchanged.
        switch (viewAD_Award)
        {
            case 0:
                viewAD_Award = 1;
                RefreshADAwardUI();
                break;
            default:
                break;
        }

    }

    
    public void GetADAward()
    {
        // Payout needs a finished ad unless good 5 has been bought, in which case no ad is
        // required.
        if(viewAD_Award!=1 && (!IsADRemoved()))
        {
            return;
        }

        // 判定次数是否过多
        string timeStr = System.DateTime.Today.ToString("yyyy-MM-dd");

        // The day is compared as a local date string; the first claim on a new day resets the
        // count to zero instead of checking the cap.
        if(GameData.Player.ADAward_TimeRecord!=timeStr)
        {
            GameData.Player.ADAward_TimeRecord = timeStr;
            GameData.Player.ADAward_Count = 0;
        }
        else
        {
            if(GameData.Player.ADAward_Count>=GameDefine.MaxGetAwardGemCount_OneDay)
            {               
                GameTip.SystemMsg(LanguageBase.GetString(748));
                return;
            }
        }
                 
        viewAD_Award = -1;
        // The cooldown stamp is written in UTC, while the daily count is keyed by the local date.
        GameData.Player.ADAward_Time = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        GameData.Player.ViewADCount++;
        GameData.Player.ADAward_Count++;

        
        GameData.SetGem(GameDefine.awardGem);
        GameData.SetAllGem(GameDefine.awardGem);

        GameTip.SystemMsg_Big(LanguageBase.GetString(807));
        GameLogic.RefreshInformation();
        
    }
#endregion

    public static void RefreshADAwardUI()
    {
        // Refreshes only when the award window is already open, closing its choice before
        // reloading its contents.
        if (Game.GetComponent<UI_Award>().thisUI.gameObject.activeSelf)
        {
            Game.GetComponent<UI_Award>().CloseChoice();
            Game.GetComponent<UI_Award>().RefreshUI();
        }
    }

    // 今日领取次数已达上限（按 GetADAward 记录的日期，昨天的次数不算）
    public static bool IsADAwardMaxToday()
    {
        return GameData.Player.ADAward_Count >= GameDefine.MaxGetAwardGemCount_OneDay && GameData.Player.ADAward_TimeRecord == System.DateTime.Today.ToString("yyyy-MM-dd");
    }

    public static bool IsADRemoved()
    {
        if (GameLogic.IsGoodBought(5))
        {
            return true;
        }

        return false;
    }

#region 记录分享激活数据
    public static void InitShare()
    {
        // Marks today and the next shareAwardTimes minus 1 days as claimable, one PlayerPrefs key
        // per date string; e.g. 3 marks today and the two days after.
        for (int i = 0; i < GameDefine.shareAwardTimes; ++i)
        {
            System.DateTime shareDate = System.DateTime.Today.AddDays(i);
            string dateString = shareDate.ToString("yyyy-MM-dd");
            PlayerPrefs.SetString(dateString, "canget");
        } 
    }

    public static void FinishShare()
    {
        if (CanGetShareAwardToday())
        {
            GetShareAward();
        }    
    }

    // 今日已经领取过
    public static bool GotShareAwardToday()
    {
        string dateString = System.DateTime.Today.ToString("yyyy-MM-dd");
        string state = PlayerPrefs.GetString(dateString);
        if (state == "got")
        {
            return true;
        }

        return false;
    }

    // 今日可以领取
    public static bool CanGetShareAwardToday()
    {
        // Both conditions must hold: rewards remain, and today's date key is still marked canget
        // by InitShare; a day that InitShare did not cover never qualifies.
        if (GameData.Player.ShareAwardLeft > 0)
        {
            string dateString = System.DateTime.Today.ToString("yyyy-MM-dd");
            string state = PlayerPrefs.GetString(dateString);
            if (state == "canget")
            {
                return true;
            }
        }

        return false;
    }

    public static void GetShareAward()
    {
        GameData.SetGem(GameDefine.shareAwardGem);
        GameData.Player.ShareAwardLeft -= 1;
        Game.GetComponent<UI_Share>().CloseWindow();
        GameTip.SystemTip(string.Format(LanguageBase.GetString(808), GameDefine.shareAwardGem));
        string dateString = System.DateTime.Today.ToString("yyyy-MM-dd");
        // Setting today's key to got blocks a second claim on the same day, and the save that
        // follows keeps the lowered remaining count.
        PlayerPrefs.SetString(dateString, "got");
        GameData.Save();
        CheckShare();
    }

    public static void CheckShare()
    {
    }

    private void CheckShare2()
    {
        CheckShare();
    }
#endregion

    public static bool IsSoundOn()
    {
        // A key that was never set reads as an empty string and so counts as off.
        if (PlayerPrefs.GetString("SoundOn") == "yes")
        {
            return true;
        }
        return false;
    }

    public static bool IsMusicOn()
    {
        if (PlayerPrefs.GetString("MusicOn") == "yes")
        {
            return true;
        }
        return false;
    }

    public void SoundOn(bool state)
    {
        if(state)
        {
            PlayerPrefs.SetString("SoundOn", "yes");
        }
        else
        {
            PlayerPrefs.SetString("SoundOn", "no");

        }
    }

    public void MusicOn(bool state)
    {
        if (state)
        {
            PlayerPrefs.SetString("MusicOn", "yes");
            // The mute state is applied at once to the object named BackgroundMusic, which must
            // exist in the scene.
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute = false;

        }
        else
        {
            PlayerPrefs.SetString("MusicOn", "no");
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute = true;
        }
    }

    // 打开时应用
    public static void MusicInit()
    {
        // Reapplies the stored choice when a scene starts, since only the PlayerPrefs string holds
        // it.
        if (IsMusicOn())
        {
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute = false;
        }
        else
        {
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute = true;
        }
    }

    public void AutoSaveOn(bool state)
    {
        if( state)
        {
            PlayerPrefs.SetString("AutoSaveOn", "yes");
        }
        else
        {
            PlayerPrefs.SetString("AutoSaveOn", "no");
        }
    }

    public static bool IsAutoSaveOn()
    {
        if (PlayerPrefs.GetString("AutoSaveOn") == "yes")
        {
            return true;

        }
        return false;
    }

#region 反馈
    public void ContactUs()
    {
        GameTip.SystemTip_Normal(LanguageBase.GetString(809));
    }

    public void QuitApp()
    {
        Application.Quit();
    }
#endregion

    private void CheckAutoSave()
    {
        // Counts ticks rather than seconds, so while the autosave toggle is on a save happens every perAutoSaveTime ticks, that is
        // perAutoSaveTime times perWorldTime seconds of running game time.
        timekeeping_autosave += 1;

        if (timekeeping_autosave >= GameDefine.perAutoSaveTime)
        {
            timekeeping_autosave = 0;

            if (IsAutoSaveOn()) GameData.Save();
        }
    }
    
    public static void ChangeBackgroundMusic(string music)
    {
        // Skips reloading when the requested clip is already assigned, so the current track keeps
        // playing instead of restarting.
        if (GameObject.Find("BackgroundMusic").gameObject.GetComponent<AudioSource>().clip.name == music)
        {
            return;
        }

        // Loads the clip from the Resources folder under sound/, then assigns it and plays it from
        // the start.
        AudioClip newMusic = (AudioClip)Resources.Load("sound/" + music);
        GameObject.Find("BackgroundMusic").gameObject.GetComponent<AudioSource>().clip = newMusic;
        GameObject.Find("BackgroundMusic").gameObject.GetComponent<AudioSource>().Play();
    }

#region 好评礼包
    public void ToReview()
    {
        PlayerPrefs.SetString("review", "yes");

        Debug.Log("ToReview");

        GameUI.Find("ui_setting/window/btns/btn_review/tip").gameObject.SetActive(false);
        CheckShare();

        // The review window is reloaded two seconds later by method name, so the string must match
        // RefreshReviewUI.
        Invoke("RefreshReviewUI", 2);
    }

    private void RefreshReviewUI()
    {
        Game.GetComponent<UI_Review>().LoadData();
    }

    public void GetReviewaward()
    {
        // Pays only once: after a review has been marked and before the award flag is set; the
        // window closes either way.
        if (IsPlayerReview() && (!IsPlayerGetReviewAward()))
        {
            PlayerPrefs.SetString("getreviewaward", "yes");
            GameData.SetMoney(GameDefine.reviewAwardMoney);
        }

        Game.GetComponent<UI_Review>().CloseWindow();
    }

    public static bool IsPlayerReview()
    {
        if (PlayerPrefs.GetString("review") == "yes")
        {
            return true;
        }
        return false;
    }

    public static bool IsPlayerGetReviewAward()
    {
        if (PlayerPrefs.GetString("getreviewaward") == "yes")
        {
            return true;
        }
        return false;
    }

    // 检测工具栏按钮
    public void CheckOpenReivewUI()
    {
        // The review button appears only once GameData.IsTipTime allows it, and the review window
        // opens by itself just once, guarded by the show_reviewUI key.
        if (GameData.IsTipTime())
        {
            GameUI.Find("ui_setting/window/btns/btn_review").gameObject.SetActive(true);

            if (!IsPlayerReview())
            {
                GameUI.Find("mainUI/function/img_back/btns/btn_setting/tip").gameObject.SetActive(true);
                GameUI.Find("ui_setting/window/btns/btn_review/tip").gameObject.SetActive(true);

                if (PlayerPrefs.GetString("show_reviewUI") != "yes")
                {
                    Game.GetComponent<UI_Review>().OpenWindow();
                    PlayerPrefs.SetString("show_reviewUI", "yes");
                }
            }
        }
    }

    public void OpenReivewUI()
    {
        Game.GetComponent<UI_Review>().OpenWindow();
    }

    public void CloseReivewUI()
    {
        Game.GetComponent<UI_Review>().CloseWindow();
    }
#endregion
    
    private void InitUI()
    {
        CheckShare();
        MusicInit();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
           
        }
        else
        {
            // On resume, the share check runs one second later through the instance wrapper
            // CheckShare2, which Invoke calls by name.
            Invoke("CheckShare2",1.0f);
        }
    }

    void Start()
    {
        // Static fields keep their values across scene loads, so the ad state and cached
        // transforms are reset here each time the component starts.
        timekeeping_autosave = 0;
        viewAD_Award = -1;
        CurAdType = string.Empty;
        Settings.Game = GameObject.Find("Game").transform;
        Settings.GameUI = GameObject.Find("Canvas/UI").transform;

        Invoke("InitUI", 0.5f);

    }
    

    void Update () {
        if (GameLogic.TimeGo)
        {

            // Time accumulates only while GameLogic.TimeGo is set, so stopped game time delays
            // both the award refresh and the autosave.
            timekeeping += Time.deltaTime;

            if (timekeeping >= GameDefine.perWorldTime)
            {
                timekeeping = 0;

                CheckAward();
                CheckAutoSave();
               
            }
        }
	}
      
}
