using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗、门外事务、迷仙林、后山幻境
/// </summary>
public partial class GameLogic
{
    public void CreateBattle(List<int> myIds, List<int> enemyIds, bool b) { }

    public static void SchoolDreamlandStart(List<int> npcIds) { }
}
