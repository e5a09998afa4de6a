using UnityEngine;
using Xunit;

// Jobs 39-50 of the design notes (world map, tournament, shop side) as the player runs them, and the rules they rest on.
public class JobsWorldAndShopTests
{
    static bool Shown(int id) => Play.Screen("Canvas/UI").Contains(LanguageBase.GetString(id));

    // 49: the recharge reward asks for a recharge first, then gives its student once.
    [Fact]
    public void RechargeRewardGivesItsStudentOnceAfterPaying()
    {
        Play.NewSchool();
        int npcs = GameData.Npc.Name.Count;
        UnityHost.Call("Game", "UI_RechargeReward", "OpenWindow");
        Assert.Contains(string.Format(LanguageBase.GetString(886), GameDefine.RechargeRewardNeed01), Play.Screen("Canvas/UI/ui_rechargereward"));
        UnityHost.Call("Game", "UI_RechargeReward", "GetStudent", "0");
        Assert.True(Shown(992));
        Assert.True(UnityHost.Find("Canvas/UI/ui_pay").activeSelf);
        Assert.Equal(npcs, GameData.Npc.Name.Count);

        AndroidJavaObject.Paid = true;
        try
        {
            UnityHost.Call("Game", "GarbenixPay", "ClickToPay", "0");
            UnityHost.Run(0.2f);
        }
        finally { AndroidJavaObject.Paid = false; }
        Play.CloseTips();
        UnityHost.Call("Game", "UI_RechargeReward", "GetStudent", "1");    // 6 yuan is not 68
        Assert.Equal(npcs, GameData.Npc.Name.Count);
        UnityHost.Call("Game", "UI_RechargeReward", "GetStudent", "0");
        UnityHost.Call("Game", "UI_RechargeReward", "GetStudent", "0");
        Assert.Equal(npcs + 1, GameData.Npc.Name.Count);
        Assert.Equal(0, GameData.Npc.School[npcs]);
        Assert.True(Shown(993));
        Assert.Contains(GameData.Npc.Name[npcs], Play.Screen("Canvas/UI/ui_npcinfo"));
        Assert.Empty(UnityHost.Errors);
    }

    // A recorded tip of several lines (wars, the dreamland) is saved and loaded as one record: the halls' records still open.
    [Fact]
    public void RecordOfSeveralLinesSurvivesSaveAndLoad()
    {
        Play.NewSchool();
        GameTip.SystemTip(LanguageBase.GetString(1165) + "\n" + LanguageBase.GetString(1166));
        UnityHost.Call("Game", "GameData", "SaveGame");
        int records = GameData.Player.EventRecord.Count;
        UnityHost.LoadScene(2);
        Play.CloseTips();

        Assert.Equal(records, GameData.Player.EventRecord.Count);
        Assert.Equal(records, GameData.Player.EventRecordType.Count);
        UnityHost.Call("Game", "UI_Management", "OpenWindow");
        Assert.Empty(UnityHost.Errors);
    }
}
