using System.IO;
using System.Linq;
using UnityEngine;

// The tests' shared way in: a fresh game started as the player starts it, tips closed as the player closes them.
static class Play
{
    public static GameObject Game => GameObject.Find("Game");
    public static T Get<T>() where T : Component => Game.GetComponent<T>();

    // The game scene with a new slot 0 (the menu's "start" writes SaveIndex and loads it).
    public static void NewGame(int seed = 1)
    {
        UnityHost.Reset(Path.GetTempFileName(), seed);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("SaveIndex", "0");
        UnityHost.LoadScene(3);
        CloseTips();
    }

    // A new game whose school is founded on a scene of the world map, as the player picks it.
    public static void NewSchool(int scene = 0, int seed = 1)
    {
        NewGame(seed);
        UnityHost.Call("Game", "UI_SceneInfo", "OpenWindow", "Canvas/UI/worldmap/" + scene);
        UnityHost.Call("Game", "UI_SceneInfo", "ChooseScene");
        CloseTips();
    }

    // Tips pause world time until they are closed.
    public static void CloseTips()
    {
        for (var tip = UnityHost.Find("Canvas/UI/tip"); tip.transform.childCount > 0;)
            UnityHost.Call("Game", "SystemTip", "CloseTip", UnityHost.PathOf(tip.transform.GetChild(0)));
    }

    // Runs n world ticks, closing the tips they open.
    public static void Ticks(int n)
    {
        for (int i = 0; i < n; i++) { UnityHost.Run(GameDefine.perWorldTime); CloseTips(); }
    }

    // The disciples the roster's recruit button brings in, once its transition has played (tips closed).
    public static int[] Recruit()
    {
        int n = GameData.Npc.Name.Count;
        UnityHost.Call("Game", "NpcList", "SelectStudent");
        UnityHost.Run(CATransition.AniType_Time);
        CloseTips();
        return Enumerable.Range(n, GameData.Npc.Name.Count - n).Where(p => GameData.Npc.School[p] == 0).ToArray();
    }

    // The row of the open disciple list that shows the disciple, or null.
    public static string Row(int pid)
    {
        foreach (Transform t in UnityHost.Find("Canvas/UI/npclist/img_back/scroll/grid").transform)
            if (t.gameObject.activeSelf && t.GetComponent<OptionData>().ID == pid) return UnityHost.PathOf(t);
        return null;
    }

    // Sends disciples to a scene of the world map, as its call button and the list's rows do.
    public static void Dispatch(int scene, params int[] pids)
    {
        UnityHost.Call("Game", "UI_SceneInfo", "OpenWindow", "Canvas/UI/worldmap/" + scene);
        UnityHost.Call("Game", "UI_SceneInfo", "CallNpc");
        foreach (int pid in pids) UnityHost.Call("Game", "NpcList", "SelectNpc", Row(pid));
        UnityHost.Call("Game", "NpcList", "CloseWindow");
    }

    public static string Screen(string path = null) => UnityHost.Print(path);
}
