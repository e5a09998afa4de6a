// Stand-in for the Unity scenes of the build (the scene files are not in the repo): the objects each scene
// holds, their components (by type name, so a class that is not there yet is skipped) and the public fields
// the Inspector would have set.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    // Fields that name a place in the scene (under Canvas/UI, named in lower case) and whether it starts active.
    static readonly (string field, bool active)[] places =
    {
        ("UI_Msg", true), ("Tip", true), ("uiAni", true), ("Award", true), ("UI_back", false), ("ani", false),
        ("chooseSceneUI", false), ("loadingUI", false),
    };
    // Prefab fields whose prefab carries a script of the game.
    static readonly (string field, string script)[] prefabScripts =
    {
        ("SysMsg", "Destroy"), ("SysMsg_Battle", "Destroy"), ("SysMsg_Skill", "Ani_SkillMsg"), ("SysMsg_Tip", "Ani_SkillMsg2"),
        ("getmoney", "Ani_GetMoney"), ("getgem", "Ani_GetMoney"),
    };

    internal static void Register()
    {
        Engine.autoTypes.Add(typeof(OptionData));
        Engine.onBlank = g => { if (g.name == "child") { g.active = false; g.GetComponent<OptionData>().ID = -99; } };
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(("loading", () => Add(Root("Loading"), "Loading", "LanguageBase")));
        SceneManager.scenes.Add(("menu", Menu));
        SceneManager.scenes.Add(("game", Game));
    }

    static void Menu()
    {
        Canvas();
        foreach (var b in new[] { "btn_start", "btn_language", "btn_save" }) At("Canvas/UI/" + b);
        Add(Root("BackgroundMusic"), "AudioSource");
        Add(Root("UICamera"), "Camera", "WaterWaveScript", "BlurScript");
        Disable(Root("UICamera"), "WaterWaveScript", "BlurScript");
        var game = Root("Game");
        Add(game, "LanguageBase", "Menu", "UI_Save", "UI_Language", "SystemMsg", "GameTip");
        Wire(game);
    }

    static void Game()
    {
        var game = Root("Game");
        Add(game, "GameData", "LanguageBase", "GameLogic", "GameTip", "ItemManager", "NpcManager", "RandomEvent", "BuffManager",
            "GuideTip", "Settings", "SystemMsg", "SystemTip", "UI_Ani", "CATransition", "GarbenixPay", "BuyBtn", "NpcList",
            "NpcInfoMenu", "UI_NpcInfo", "UI_CharacterInfo", "UI_BuffInfo", "UI_SkillInfo", "UI_SelectSkill", "UI_Skill",
            "UI_Management", "UI_WeaponMaker", "UI_Herb", "UI_Department", "UI_CloseStudy", "UI_Items", "UI_ItemInfo", "UI_Reward",
            "UI_RandomShop", "UI_Mystery", "UI_Knockout", "UI_Kun", "UI_SchoolDreamland", "UI_SceneInfo", "UI_Pay",
            "UI_RechargeReward", "UI_Award", "UI_Share", "UI_Review", "UI_Focus", "UI_Setting", "UI_GameHelp", "UI_Record",
            "UI_Over", "UI_LookSelf", "UI_Start", "UI_Language", "UI_GodBook");
        Canvas();
        Add(Root("BackgroundMusic"), "AudioSource");
        Add(Root("MainCamera"), "Camera", "CameraMove", "BlurScript");
        Disable(Root("MainCamera"), "BlurScript");
        Wire(game);
        // Rows the code reads without creating them: UI_Pay's products, the world map's scene buttons.
        Rows("Canvas/UI/ui_pay/window/list/grid", "GameConfig+Pay", "Cost");
        At("Canvas/UI/worldmap", false);
        Rows("Canvas/UI/worldmap", "GameConfig+Scene", "NameId");
        // Ranges the head's-order sliders have in the scene (talent 0-4, level 0-12).
        At("Canvas/UI/ui_management/window/ling/img_back/range/talent").GetComponent<Slider>().maxValue = 4;
        At("Canvas/UI/ui_management/window/ling/img_back/range/level").GetComponent<Slider>().maxValue = 12;
    }

    // One row per entry of a GameConfig table, named and with OptionData.ID by its index.
    static void Rows(string path, string table, string field)
    {
        int n = (Type.GetType(table)?.GetField(field)?.GetValue(null) as Array)?.Length ?? 0;
        for (int i = 0; i < n; i++) At(path + "/" + i).GetComponent<OptionData>().ID = i;
    }

    static void Canvas()
    {
        Add(Root("Canvas"), "Canvas");
        Add(At("Canvas/UI"), "AudioSource");
    }

    static GameObject Root(string name) =>
        Engine.roots.FirstOrDefault(g => g.name == name) ?? Engine.Blank(name, null);

    // The object at a path from the roots, created blank (active) where missing.
    static GameObject At(string path, bool active = true)
    {
        var p = path.Split('/', 2);
        var g = p.Length == 1 ? Root(p[0]) : Root(p[0]).transform.Find(p[1]).gameObject;
        g.active = active;
        return g;
    }

    static void Add(GameObject g, params string[] typeNames)
    {
        foreach (var n in typeNames)
        {
            var t = Type.GetType(n) ?? Type.GetType("UnityEngine." + n);
            if (t != null && !g.comps.Any(c => c.GetType() == t)) g.AddComponent(t);
        }
    }

    static void Disable(GameObject g, params string[] typeNames)
    {
        foreach (var c in g.comps.OfType<Behaviour>().Where(c => typeNames.Contains(c.GetType().Name))) c.enabled = false;
    }

    // Sets the Transform fields the Inspector would: Game, thisUI (Canvas/UI/<component in lower case>),
    // places in the scene, and prefabs (blank inactive objects outside the scene).
    static void Wire(GameObject game)
    {
        foreach (var c in game.comps.OfType<MonoBehaviour>())
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(Transform) && f.GetValue(c) == null))
            {
                GameObject v;
                var place = places.FirstOrDefault(p => p.field == f.Name);
                if (f.Name == "Game") v = game;
                else if (f.Name == "thisUI") v = At("Canvas/UI/" + c.GetType().Name.ToLowerInvariant(), false);
                else if (f.Name == "UICamera") v = Root("UICamera");
                else if (place.field != null) v = At("Canvas/UI/" + f.Name.ToLowerInvariant(), place.active);
                else
                {
                    v = new GameObject(f.Name, true) { active = false, asset = true };
                    Add(v, prefabScripts.Where(p => p.field == f.Name).Select(p => p.script).ToArray());
                }
                f.SetValue(c, v.transform);
            }
    }
}
