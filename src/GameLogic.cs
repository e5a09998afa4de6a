using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏场景主控：世界时间、计时器、主界面
/// </summary>
public partial class GameLogic : MonoBehaviour
{
    public static Sprite[] Icons;
    public static Transform GameUI;
    public static bool TimeGo;
    public static int OpenUICount;
    public static bool IsGetBigMoney;
    public static List<int> SchoolPowerRank = new List<int>();

    //每个世界时间单位调用，见 GameLogic_World.cs / GameLogic_Battle.cs
    partial void WorldTick();
    partial void BattleTick();

    public static void RefreshInformation() { }

    public static bool CheckCanChou() { return GameData.Player.ChouLeftTime <= 0; }

    public static float GetRealTimeLong(string starttime) { return 0; }

    public static bool IsGoodBought(int index) { return false; }

    public static void Record(int type, string msg) { }

    public static void WorldTimePause() { TimeGo = false; }

    public static void WorldTimeContinue() { TimeGo = true; }

    public static void ShowBtns() { }

    public static void UpdatePower() { }

    public void CloseBuyMask() { }

    public void ShowUICover(float seconds) { }

    public void CloseWorldMap() { }

    public void RefreshScene() { }

    public void UpdateSceneNpcList(int pid) { }
}
