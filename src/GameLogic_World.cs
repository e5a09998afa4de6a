using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界地图：建派、弟子行动、门派战争、世界事件
/// </summary>
public partial class GameLogic
{
    public static void InitSchool() { }

    public static void MakeNpcMove(int pid, int targetSceneId) { }

    public static void DetachStudent(int pid, int sceneId) { }

    public static void StudentOutsideFinish(int pid) { }

    public static bool CanStartSchoolBattle(int school, int target) { return false; }

    public static void SchoolBattle_Start(int attacker, int target) { }

    public static string HelpFriendSchool(int helper, int target) { return string.Empty; }

    public void OffenseSchoolFaild(int school) { }
}
