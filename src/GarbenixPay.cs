/*
 * Bridges the game to an Android activity for payments, rewarded video ads and redeem codes.
 * Requests go out as named calls on the activity fetched in Start, and results come back through
 * the public callback methods, which grant rewards, update PlayerPrefs and GameData, and refresh
 * UI components found on the Game transform. A purchase runs ClickToPay, then PaySuccess, PayFaild
 * or CancelPay, each ending in InitPayParam. ViewAd stores the ad type in Settings.CurAdType, and
 * ViewAdSuccess reads it back to pick the reward.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using UnityEngine.UI;


public class GarbenixPay : MonoBehaviour
{
    /// <summary>
    /// GameLogic, UI_Award, UI_Pay and UI_NpcInfo components are looked up on this transform, so
    /// they must sit on the same object.
    /// </summary>
    public Transform Game;
    AndroidJavaClass unityPlayer;
    /// <summary>
    /// Every outbound SDK call goes through this object, and it is only assigned in Start, so Start
    /// must run before any of those calls.
    /// </summary>
    AndroidJavaObject currentActivity;
    private string curGoodsName = string.Empty;

    // Use this for initialization
    void Start()
    {
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        curGoodsName = string.Empty;

        // A delayed call to BuDan, which sends "budan" to the activity, so it goes out three
        // seconds after startup.
        Invoke("BuDan", 3);
    }

    public void ClickToPay(int goodsId)
    {
        // The int overload of Random.Range excludes its upper bound, so the prefix is five digits
        // from 10000 to 99998, followed by the whole-second Unix timestamp.
        string appOrderId = UnityEngine.Random.Range(10000, 99999).ToString() + GetTimeStamp();

        curGoodsName = GameConfig.Pay.IAPID[goodsId];
        int cost = GameConfig.Pay.Cost[goodsId];

        float discount = 1;
        // A discount applies only when the goods is marked discountable and the
        // "Dea_Xianxia_PayDiscount" preference, written by Loading.GetPayDiscountState, is exactly
        // "1".
        if (GameConfig.Pay.Discount[goodsId] == 1 && PlayerPrefs.GetString("Dea_Xianxia_PayDiscount") == "1")
        {
            discount = GameDefine.PayDiscount;
        }

        if (discount < 1)
        {
            // The cast truncates. With a cost of 30 and a discount of 0.85, 25.5 becomes 25, and
            // 2500 is then passed to the SDK after the multiplication by 100.
            cost = (int)(GameConfig.Pay.Cost[goodsId] * discount);
        }

        // Keeps heavy discounts from sending a zero price; a cost of 1 at 0.5 truncates to 0 and
        // is raised back to 1.
        if (cost <= 0)
        {
            cost = 1;
        }
        
        //传参给SDK进行支付
        currentActivity.Call("pay", appOrderId, goodsId.ToString(), curGoodsName, cost * 100);
    }


    /// <summary>  
    /// 获取时间戳  
    /// </summary>  
    public static string GetTimeStamp()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // The "f0" format rounds the fractional seconds to a whole number with no decimal point.
        return ts.TotalSeconds.ToString("f0");
    }

    /// <summary>
    /// 初始化支付参数
    /// </summary>
    void InitPayParam()
    {
        curGoodsName = string.Empty;
        // Shared cleanup for the success, failure and cancel callbacks; it clears the pending
        // goods name and closes the purchase mask.
        Game.GetComponent<GameLogic>().CloseBuyMask();
    }

    //支付成功
    public void PaySuccess(string callback)
    {
        #region 处理多重订单问题
        // The callback is expected as "orderId/callback/goodsId", so "123451700/callback/3" gives
        // the order "123451700" and the goods index "3".
        string[] ss = Regex.Split(callback, "/callback/", RegexOptions.IgnoreCase);
        string curOrderID = ss[0];
        // An order id already in PayedOrderRecord is ignored, so a repeated callback for the same
        // order grants nothing twice.
        foreach (var item in GameData.Player.PayedOrderRecord)
        {
            if (curOrderID == item)
            {
                return;
            }
        }
        #endregion

        int id = -1;
        if (!int.TryParse(ss[1], out id))
        {
            return;
        }

        // Rejects indices outside the Cost table, which is also the range used to index IAPID and
        // IAPParam below.
        if (id < 0 || id > GameConfig.Pay.Cost.Length - 1)
        {
            return;
        }

        // Goods 5 is a one-time flag stored as "buy" under "DEA" plus its IAPID. ExchangeSuccess
        // code 1003 sets the same key, so once the flag is set, a later purchase of goods 5
        // returns early.
        if (id == 5)
        {
            string AdPlayed = "DEA" + GameConfig.Pay.IAPID[id];
            if (PlayerPrefs.GetString(AdPlayed) == "buy")
            {
                return;
            }

            PlayerPrefs.SetString(AdPlayed, "buy");
            Game.GetComponent<UI_Award>().RefreshUI();
        }
        else
        {
            // All other goods add IAPParam[id] gems through both SetGem and SetAllGem.
            GameData.SetGem(GameConfig.Pay.IAPParam[id]);

            GameData.SetAllGem(GameConfig.Pay.IAPParam[id]);
        }

        

        // The order is recorded before GameData.Save is called. The "recharge" total grows by the
        // listed Cost[id], not by the discounted price sent in ClickToPay.
        GameData.Player.PayedOrderRecord.Add(curOrderID);
        int rechargeTemp = PlayerPrefs.GetInt("recharge");
        PlayerPrefs.SetInt("recharge", rechargeTemp + GameConfig.Pay.Cost[id]);
        GameData.Save();
        Game.GetComponent<UI_Pay>().UpdateUI();

        GameTip.SystemMsg(LanguageBase.GetString(1228));

        InitPayParam();
        GameTip.SystemTip(GameConfig.Pay.IAPID[id] + " 购买成功");
    }

    //支付失败
    public void PayFaild()
    {
        InitPayParam();
        GameTip.SystemMsg(LanguageBase.GetString(1229));
    }

    //取消支付
    public void CancelPay()
    {
        InitPayParam();
    }

    //补单
    void BuDan()
    {
        currentActivity.Call("budan");
    }

    //看广告
    public void ViewAd(string AdType)
    {
        if (AdType == Settings.Index_AdType_Normal)
        {
            // An empty ADAward_Time allows the normal ad and resets viewAD_Award to 0. Otherwise
            // the remaining wait is shown; with an awardTime of 600 and 150 elapsed, the message
            // shows "450" and no ad is requested.
            if (GameData.Player.ADAward_Time == string.Empty)
            {
                Settings.viewAD_Award = 0;
            }
            else
            {
                float timeCount = GameDefine.awardTime - GameLogic.GetRealTimeLong(GameData.Player.ADAward_Time);
                string msg = string.Format(LanguageBase.GetString(806), timeCount.ToString("f0"));
                GameTip.SystemMsg(msg);
                return;
            }
        }
        // Stored so that ViewAdSuccess can tell which reward the finished ad was for.
        Settings.CurAdType = AdType;
        currentActivity.Call("ShowVideoAd", AdType, "VIDEO_AD_1");
    }

    public void ViewAdSuccess()
    {
        // Each branch applies only while its AdViewMark slot (0 skill, 1 management, 2 Zhen) is 0
        // and then sets it to 1, so one reduction per slot is granted.
        if (Settings.CurAdType == Settings.Index_AdType_Normal)
        {
            Settings.viewAD_Award = 1;
            Settings.RefreshADAwardUI(); 
        }
        else if (Settings.CurAdType == Settings.Index_AdType_Skill)
        {
            if (GameData.Skill.StudyAffairsId > -1 && GameData.Player.AdViewMark[0] == 0)
            {
                // The wait is cut by a share of the current level's need time; a NeedTime of 1000
                // and an AdEffect of 0.2 remove 200.
                GameData.Skill.StudyAffairsLeftTime -= GameConfig.Skill.NeedTime[GameData.Skill.StudyAffairsId][GameData.Skill.StudyLevel[GameData.Skill.StudyAffairsId]] * GameDefine.AdEffect;
                GameData.Player.AdViewMark[0] = 1;
                GameObject.Find("Game").GetComponent<UI_Skill>().RefreshUI();
                GameTip.SystemMsg("等待时间已缩短");
            }
        }
        else if (Settings.CurAdType == Settings.Index_AdType_Manage)
        {
            if (GameData.Management.StudyPolicyId > -1 && GameData.Player.AdViewMark[1] == 0)
            {
                GameData.Management.StudyPolicyLeftTime -= GameConfig.ManagementStudy.NeedTime[GameData.Management.StudyPolicyId] * GameDefine.AdEffect;
                GameData.Player.AdViewMark[1] = 1;
                GameObject.Find("Game").GetComponent<UI_Management>().RefreshUI();
                GameTip.SystemMsg("等待时间已缩短");
            }
        }
        else if (Settings.CurAdType == Settings.Index_AdType_Zhen)
        {
            if (GameData.Schools.ZhenState[0] == 1 && GameData.Player.AdViewMark[2] == 0)
            {
                // Applies only while ZhenState[0] is 1, and uses the need time of the next level,
                // ZhenLevel[0] + 1.
                GameData.Player.ZhenUpgrade_LeftTime -= GameConfig.Zhen.NeedTime[GameData.Schools.ZhenLevel[0] + 1] * GameDefine.AdEffect;
                GameData.Player.AdViewMark[2] = 1;
                GameObject.Find("Game").GetComponent<UI_Department>().RefreshZhenInfo();
                GameTip.SystemMsg("等待时间已缩短");
            }
        }
    }

    public void ViewAdFaild(string errMsg)
    {
        GameTip.SystemMsg(errMsg);
    }

    public void AdNotLoaded()
    {
        GameTip.SystemMsg("广告正在加载，请稍后再试");
    }

    public void Exchange(Text code)
    {
        if (code.text == string.Empty)
        {
            return;
        }

        // Blank input is dropped above; the raw text is sent as is, and the result arrives through
        // ExchangeSuccess or ExchangeFaild.
        currentActivity.Call("exchange", code.text);
    }

    public void ExchangeSuccess(string items)
    {
        // Strips the braces, then splits entries on commas and each entry on "=", so
        // "{1001=500,1002=20}" yields key 1001 with 500 and key 1002 with 20.
        string s = items.Replace("{", string.Empty);
        string ss = s.Replace("}", string.Empty);
        string[] sss = Regex.Split(ss, ",", RegexOptions.IgnoreCase);
        
        foreach (var item in sss)
        { 
            string[] _item = Regex.Split(item, "=", RegexOptions.IgnoreCase);
            int count = 0;

            if (_item[0] == "1001")
            {
                if (!int.TryParse(_item[1], out count))
                {
                    // A value that fails to parse returns from the whole method; entries already
                    // applied stay granted, and later entries are skipped.
                    return;
                }

                GameData.SetMoney(count);
                GameTip.SystemTip(string.Format("兑换成功，获得{0}仙石", count));
            }
            else if (_item[0] == "1002")
            {
                if (!int.TryParse(_item[1], out count))
                {
                    return;
                }

                GameData.SetGem(count);
                GameTip.SystemTip(string.Format("兑换成功，获得{0}仙晶", count));
            }
            else if (_item[0] == "1003")
            {
                // Code 1003 ignores its value and sets the same flag as a purchase of goods 5.
                string AdPlayed = "DEA" + GameConfig.Pay.IAPID[5];
                PlayerPrefs.SetString(AdPlayed, "buy");
                Game.GetComponent<UI_Award>().RefreshUI();
                GameTip.SystemTip("兑换成功，已获得免广告效果");
            }
            else if (_item[0] == "1004")
            {
                if (!int.TryParse(_item[1], out count))
                {
                    return;
                }

                int rechargeTemp = PlayerPrefs.GetInt("recharge");

                PlayerPrefs.SetInt("recharge", rechargeTemp + count);

                GameData.Save();

                GameTip.SystemTip(string.Format("充值额度已恢复{0}", count));
            }
            else if (_item[0] == "1005")
            {
                if (!int.TryParse(_item[1], out count))
                {
                    return;
                }

                int npcIndex = -1;
                // Value 1 creates a level-0 NPC, and value 2 creates one at level 9 and
                // recalculates its attributes. Any other value creates none but still saves and
                // shows the tip.
                if (count == 1)
                {
                    npcIndex = NpcManager.CreateNpc(9, 0, 0);
                    GameData.Player.RechargeReward01 = "get";
                }
                else if (count == 2)
                {
                    int level = 9;
                    npcIndex = NpcManager.CreateNpc(9, level, 0);
                    GameData.Npc.SkillLevel[0][npcIndex] = level;
                    Base.SetNpcRealAttribute(npcIndex);
                    GameData.Player.RechargeReward02 = "get";
                }
                if (npcIndex > -1)
                {
                    GameTip.SystemMsg(LanguageBase.GetString(993));
                    Game.GetComponent<UI_NpcInfo>().OpenWindow2(npcIndex);
                }

                GameData.Save();

                GameTip.SystemTip("充值赠送弟子已恢复");
            }
        }
    }

    public void ExchangeFaild(string errCode)
    {
        // Error codes "2", "3" and "4" get specific messages; any other code gets the generic one.
        if (errCode == "2")
        {
            GameTip.SystemMsg("无效兑换码");
        }
        else if (errCode == "3")
        {
            GameTip.SystemMsg("您已经使用过兑换码");
        }
        else if (errCode == "4")
        {
            GameTip.SystemMsg("该玩家已在同一批次里兑换过");
        }
        else
        {
            GameTip.SystemMsg("兑换出错");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The game is saved only when the active scene is "game"; "OnExit" is sent to the
            // activity from any scene.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "game")
            {
                GameData.Save();
            }
            currentActivity.Call("OnExit");
        }
    }
}
