/*
 * Drives GarbenixPay's purchase, ad and redeem paths from a new game whose world time is paused.
 * Each call is followed by Run(0.2f) so the billing or ad answer arrives before gems, money, order
 * records and the recharge total are checked. AndroidJavaObject.Paid makes billing answer paid and
 * is reset in finally each time it is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// GarbenixPay against the Android stand-in: billing answers unpaid, ads are watched, codes are refused.
public class PayTests
{
    // A new game with its school founded, world time stopped.
    internal static GameObject NewGame()
    {
        Play.NewSchool();
        GameLogic.WorldTimePause();
        return Play.Game;
    }

    /// <summary>
    /// True when the text with this id appears anywhere in the UI printout.
    /// </summary>
    static bool Shown(int id) => UnityHost.Print("Canvas/UI").Contains(LanguageBase.GetString(id));

    [Fact]
    public void PaymentEndsInPayFaildAndGrantsNothing()
    {
        NewGame();
        long gem = GameData.Player.Gem;
        int orders = GameData.Player.PayedOrderRecord.Count;
        UnityHost.Call("Game", "GarbenixPay", "ClickToPay", "1");
        UnityHost.Run(0.2f);
        // 1229 is the failure message; gems, the order list and the recharge total stay unchanged.
        Assert.True(Shown(1229));
        Assert.Equal(gem, GameData.Player.Gem);
        Assert.Equal(orders, GameData.Player.PayedOrderRecord.Count);
        Assert.Equal(0, PlayerPrefs.GetInt("recharge"));
    }

    [Fact]
    public void PaidOrderGrantsTheGoodsOnceOnly()
    {
        var pay = NewGame().GetComponent<GarbenixPay>();
        long gem = GameData.Player.Gem;
        int orders = GameData.Player.PayedOrderRecord.Count;
        AndroidJavaObject.Paid = true;
        try
        {
            UnityHost.Call("Game", "GarbenixPay", "ClickToPay", "1");
            UnityHost.Run(0.2f);
        }
        finally { AndroidJavaObject.Paid = false; }
        // A paid order adds IAPParam[1] gems, adds Cost[1] to the recharge total and records its
        // order id once.
        Assert.True(Shown(1228));
        Assert.Equal(gem + GameConfig.Pay.IAPParam[1], GameData.Player.Gem);
        Assert.Equal(GameConfig.Pay.Cost[1], PlayerPrefs.GetInt("recharge"));
        Assert.Equal(orders + 1, GameData.Player.PayedOrderRecord.Count);
        string order = GameData.Player.PayedOrderRecord[orders];

        // Replaying that order id in the order/callback/product form grants nothing more.
        pay.PaySuccess(order + "/callback/1");
        Assert.Equal(gem + GameConfig.Pay.IAPParam[1], GameData.Player.Gem);
        Assert.Equal(GameConfig.Pay.Cost[1], PlayerPrefs.GetInt("recharge"));
    }

    [Fact]
    public void ANewSlotInANewRunKeepsTheOrdersAlreadyDelivered()
    {
        NewGame().GetComponent<GarbenixPay>().PaySuccess("12345/callback/1");
        // With the list cleared and slot 1 loaded as a new game, order 12345 is still refused, so
        // delivery is remembered beyond this list.
        GameData.Player.PayedOrderRecord = new System.Collections.Generic.List<string>();   // a new run of the app
        PlayerPrefs.SetString("SaveIndex", "1");
        PlayerPrefs.SetString("SaveIndex-1", "no");
        UnityHost.LoadScene(3);
        long gem = GameData.Player.Gem;

        Play.Get<GarbenixPay>().PaySuccess("12345/callback/1");

        Assert.Equal(gem, GameData.Player.Gem);
    }

    [Fact]
    public void RewardAdPaysOnceThenWaitsForAwardTime()
    {
        NewGame();
        long gem = GameData.Player.Gem;
        UnityHost.Call("Game", "GarbenixPay", "ViewAd", "VIDEO_AD_1");
        UnityHost.Run(0.2f);
        UnityHost.Call("Game", "Settings", "GetADAward");
        Assert.Equal(gem + GameDefine.awardGem, GameData.Player.Gem);

        // Before awardTime passes, a second claim and ad show message 806, compared up to its
        // first placeholder, and pay nothing.
        UnityHost.Call("Game", "Settings", "GetADAward");
        UnityHost.Call("Game", "GarbenixPay", "ViewAd", "VIDEO_AD_1");
        UnityHost.Run(0.2f);
        Assert.Contains(LanguageBase.GetString(806).Split('{')[0], UnityHost.Print("Canvas/UI"));
        UnityHost.Call("Game", "Settings", "GetADAward");
        Assert.Equal(gem + GameDefine.awardGem, GameData.Player.Gem);

        // awardTime has passed since the claim: the next world tick frees the reward again.
        GameData.Player.ADAward_Time = System.DateTime.UtcNow.AddSeconds(-GameDefine.awardTime - 1).ToString("yyyy-MM-dd HH:mm:ss");
        // NewGame paused time; one world tick runs the check that frees the reward.
        GameLogic.WorldTimeContinue();
        UnityHost.Run(GameDefine.perWorldTime + 0.2f);
        UnityHost.Call("Game", "GarbenixPay", "ViewAd", "VIDEO_AD_1");
        UnityHost.Run(0.2f);
        UnityHost.Call("Game", "Settings", "GetADAward");
        Assert.Equal(gem + 2 * GameDefine.awardGem, GameData.Player.Gem);
    }

    [Fact]
    public void AdShortensARunningSkillResearchOnce()
    {
        NewGame();
        // Upgrade "0" starts research on skill 0 at its current level's NeedTime.
        UnityHost.Call("Game", "UI_SelectSkill", "Upgrade", "0");
        Assert.Equal(0, GameData.Skill.StudyAffairsId);
        float need = GameConfig.Skill.NeedTime[0][GameData.Skill.StudyLevel[0]];
        float left = GameData.Skill.StudyAffairsLeftTime;
        for (int i = 0; i < 2; i++)
        {
            UnityHost.Call("Game", "GarbenixPay", "ViewAd", "VIDEO_AD_2");
            UnityHost.Run(0.2f);
        }
        // Two VIDEO_AD_2 views cut need × AdEffect once, not twice.
        Assert.Equal(left - need * GameDefine.AdEffect, GameData.Skill.StudyAffairsLeftTime, 3);
    }

    [Fact]
    public void RedeemCodeIsRefused()
    {
        var pay = NewGame().GetComponent<GarbenixPay>();
        long money = GameData.Player.Money, gem = GameData.Player.Gem;
        // A detached Text carries the code; Exchange shows the invalid-code message and changes
        // neither currency.
        var code = new GameObject("code").AddComponent<Text>();
        code.text = "ABCD1234";
        pay.Exchange(code);
        UnityHost.Run(0.2f);
        Assert.Contains("无效兑换码", UnityHost.Print("Canvas/UI"));
        Assert.Equal(money, GameData.Player.Money);
        Assert.Equal(gem, GameData.Player.Gem);
    }
}
