// Stand-in for the Unity scenes of the build (the scene files are not in the repo): the objects each scene
// holds, their components and the public fields the Inspector would have set.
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
    static readonly (string field, Type script)[] prefabScripts =
    {
        ("SysMsg", typeof(Destroy)), ("SysMsg_Battle", typeof(Destroy)), ("SysMsg_Skill", typeof(Ani_SkillMsg)), ("SysMsg_Tip", typeof(Ani_SkillMsg2)),
        ("getmoney", typeof(Ani_GetMoney)), ("getgem", typeof(Ani_GetMoney)),
    };

    internal static void Register()
    {
        Engine.autoTypes.Add(typeof(OptionData));
        Engine.onBlank = g => { if (g.name == "child") { g.active = false; g.GetComponent<OptionData>().ID = -99; } };
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(("loading", () => Add(Root("Loading"), typeof(Loading), typeof(LanguageBase))));
        SceneManager.scenes.Add(("menu", Menu));     // 1: a first run's menu
        SceneManager.scenes.Add(("menu", Menu));     // 2: a returning player's menu (Loading.EnterGame)
        SceneManager.scenes.Add(("game", Game));     // loaded by name
    }

    static void Menu()
    {
        Canvas();
        foreach (var b in new[] { "btn_start", "btn_language", "btn_save" }) At("Canvas/UI/" + b);
        Add(Root("BackgroundMusic"), typeof(AudioSource));
        Add(Root("UICamera"), typeof(Camera), typeof(WaterWaveScript), typeof(BlurScript));
        Disable(Root("UICamera"), "WaterWaveScript", "BlurScript");
        var game = Root("Game");
        Add(game, typeof(LanguageBase), typeof(Menu), typeof(UI_Save), typeof(UI_Language), typeof(SystemMsg), typeof(GameTip));
        Wire(game);
    }

    // The Android build: payments go through GarbenixPay and the platform; BuyBtn (the store buttons of another
    // platform, which credit goods without a payment) is not in this scene.
    static void Game()
    {
        var game = Root("Game");
        Add(game, typeof(GameData), typeof(LanguageBase), typeof(GameLogic), typeof(GameTip), typeof(ItemManager),
            typeof(NpcManager), typeof(RandomEvent), typeof(BuffManager), typeof(GuideTip), typeof(Settings), typeof(SystemMsg),
            typeof(SystemTip), typeof(UI_Ani), typeof(CATransition), typeof(GarbenixPay), typeof(NpcList),
            typeof(NpcInfoMenu), typeof(UI_NpcInfo), typeof(UI_CharacterInfo), typeof(UI_BuffInfo), typeof(UI_SkillInfo),
            typeof(UI_SelectSkill), typeof(UI_Skill), typeof(UI_Management), typeof(UI_WeaponMaker), typeof(UI_Herb),
            typeof(UI_Department), typeof(UI_CloseStudy), typeof(UI_Items), typeof(UI_ItemInfo), typeof(UI_Reward),
            typeof(UI_RandomShop), typeof(UI_Mystery), typeof(UI_Knockout), typeof(UI_Kun), typeof(UI_SchoolDreamland),
            typeof(UI_SceneInfo), typeof(UI_Pay), typeof(UI_RechargeReward), typeof(UI_Award), typeof(UI_Share),
            typeof(UI_Review), typeof(UI_Focus), typeof(UI_Setting), typeof(UI_GameHelp), typeof(UI_Record), typeof(UI_Over),
            typeof(UI_LookSelf), typeof(UI_Start), typeof(UI_Language), typeof(UI_GodBook));
        Canvas();
        Add(Root("BackgroundMusic"), typeof(AudioSource));
        Add(Root("MainCamera"), typeof(Camera), typeof(CameraMove), typeof(BlurScript));
        Disable(Root("MainCamera"), "BlurScript");
        Wire(game);
        // The icons the Inspector gives GameLogic: a blank sprite for each id up to the highest that the tables, the
        // transitions and NpcManager's monster portraits (185-190) name.
        var iconIds = new Array[] { new[] { 190 }, CATransition.AniType_Icons, GameDefine.Belief_TypeIconId, GameConfig.Skill.IconId, GameConfig.Item.IconId,
            GameConfig.Buff.IconId, GameConfig.NpcPrefab.IconId, GameConfig.NpcCharacter.IconId, GameConfig.HeadIcon.IconId, GameConfig.ManagementStudy.IconId, GameConfig.Herb.Icon };
        game.GetComponent<GameLogic>().IconSprites = Enumerable.Range(0, iconIds.SelectMany(a => a.Cast<int>()).Max() + 1).Select(i => new Sprite()).ToArray();
        // Each window blurs the scene behind it while it is open.
        foreach (var c in game.comps.OfType<MonoBehaviour>()) if (c.GetType().GetField("thisUI")?.GetValue(c) is Transform t) Add(t.gameObject, typeof(UI_Blur));
        // Rows the code reads without creating them: UI_Pay's products, the world map's scene buttons.
        Rows("Canvas/UI/ui_pay/window/list/grid", typeof(GameConfig.Pay), "Cost");
        At("Canvas/UI/worldmap", false);
        Rows("Canvas/UI/worldmap", typeof(GameConfig.Scene), "NameId");
        // Ranges the head's-order sliders have in the scene (talent 0-4, level 0-12).
        At("Canvas/UI/ui_management/window/ling/img_back/range/talent").GetComponent<Slider>().maxValue = 4;
        At("Canvas/UI/ui_management/window/ling/img_back/range/level").GetComponent<Slider>().maxValue = 12;
        // The halls' rows and slots: policies by id, the head's-order pill toggles, the skill slots' types
        // (secondary, secondary, ultimate), the second preceptor slot; their sub-windows start closed.
        Rows("Canvas/UI/ui_management/window/studyList/img_back/list", typeof(GameConfig.ManagementStudy), "NameId");
        At("Canvas/UI/ui_management/window/ling/img_back/action/group/child", false).AddComponent<Toggle>().group =
            At("Canvas/UI/ui_management/window/ling/img_back/action/group").GetComponent<ToggleGroup>();
        for (int i = 0; i < 3; i++) At("Canvas/UI/ui_skill/window/img_back/skill/skill_s/icons/" + i + "/icon").GetComponent<OptionData>().ID2 = i < 2 ? 1 : 2;
        At("Canvas/UI/ui_department/window/ui_sushi/window/Exorcist/Exorcist02").GetComponent<OptionData>().ID = 1;
        foreach (var w in new[] { "ui_department/window/ui_belief", "ui_department/window/ui_sushi", "ui_management/window/studyList", "ui_management/window/ling", "ui_weaponmaker/window/makeList", "ui_herb/window/img_back/upgradeList", "ui_pay/window/exchange" })
            At("Canvas/UI/" + w, false);
        // The rename boxes of a disciple's and a skill's page: an InputField showing its text in a Text child.
        foreach (var ui in new[] { "ui_npcinfo", "ui_skillinfo" })
            At("Canvas/UI/" + ui + "/window/img_back/changename/InputField").AddComponent<InputField>().textComponent =
                At("Canvas/UI/" + ui + "/window/img_back/changename/InputField/Text").AddComponent<Text>();
    }

    // One row per entry of a GameConfig table, named and with OptionData.ID by its index.
    static void Rows(string path, Type table, string field)
    {
        int n = (table.GetField(field)?.GetValue(null) as Array)?.Length ?? 0;
        for (int i = 0; i < n; i++) At(path + "/" + i).GetComponent<OptionData>().ID = i;
    }

    static void Canvas()
    {
        Add(Root("Canvas"), typeof(Canvas));
        Add(At("Canvas/UI"), typeof(AudioSource));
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

    static void Add(GameObject g, params Type[] types)
    {
        foreach (var t in types)
            if (!g.comps.Any(c => c.GetType() == t)) g.AddComponent(t);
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
