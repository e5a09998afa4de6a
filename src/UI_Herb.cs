/*
 * Runs the herb hall window. It shows the hall head and elder NPC slots, the hall's level,
 * planting countdown, upgrade status and product count, and lets the player upgrade the hall or
 * turn stocked materials into random products. OpenWindow checks a policy unlock and clears
 * earlier elder rows before building the head, the elder list, the event record and the status
 * panel, so Start must have resolved the child transforms first. Elder and upgrade rows are clones
 * of a "child" template, and each cleanup destroys every row whose OptionData ID is not -99.
 * HerbMake and the delayed HerbProductFinish share the consumed amount through
 * GameData.Herb.MaterialCount.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UI_Herb : MonoBehaviour {

    public Transform thisUI = null;
    public Transform Game = null;

    // ui组件
    Transform headInfo = null;
    Transform elderInfo = null;
    Transform herbInfo = null;
    Transform productInfo = null;
    Transform elderList = null;
    Transform recordInfo = null;
    Transform ui_upgrade = null;
    Transform upgradeList = null;

    /// <summary>
    /// Passed to NpcList.OpenWindow by ViewHead and ViewElder when their slot is empty.
    /// </summary>
    int Index = 104;                                    // 角色列表调用标记
    /// <summary>
    /// Written only by OpenWindow_NpcInfoMenu in this class.
    /// </summary>
    int curPId = -1;                                     // 当前查看角色id

    /// <summary>
    /// Seconds since the last timed redraw; Update resets it to 0 rather than subtracting, so the
    /// fraction past the tick is dropped.
    /// </summary>
    float timekeeping = 0;


    public void OpenWindow()
    {
        // The policy must report exactly 1; any other value shows the locked tip and leaves the
        // window closed.
        if (GameData.Management.StudyFinishState[GameDefine.PolicyId_UnlockHerb] != 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(933));
            return;
        }

        // Clearing before loading stops elder rows from an earlier opening being left alongside
        // the new ones.
        DealWithData();
        LoadData();
        thisUI.gameObject.SetActive(true);
    }

    public void CloseWindow()
    {
        thisUI.gameObject.SetActive(false);
        DealWithData();
    }

    void LoadData()
    {
        LoadHead();
        LoadElder();
        LoadRecord();
        RefreshUI();
    }

    void DealWithData()
    {
        DeleteElder();
    }

    // 加载堂主信息
    void LoadHead()
    {
        string _name = string.Empty;

        // The icon is set even for an empty slot (HeadId -1), while the name stays an empty string
        // in that case.
        Base.SetNpcHeadIcon(GameData.Herb.HeadId, headInfo.Find("back_icon/icon"));
        if (GameData.Herb.HeadId > -1)
        {
            _name = GameData.Npc.Name[GameData.Herb.HeadId];
        }
        headInfo.Find("name").GetComponent<Text>().text = _name;
    }

    // 加载供奉信息
    void LoadElder()
    {
        for (int i = 0; i < GameData.Herb.ElderId.Length; i++)
        {
            int npcId = GameData.Herb.ElderId[i];
            // Each clone stores its slot index in ID, which ViewElder uses to index ElderId, and
            // the NPC id in ID2. Because ID is 0 or more, DeleteElder will destroy it later.
            Transform child = Instantiate(elderList.Find("child"));
            child.SetParent(elderList, false);
            child.GetComponent<OptionData>().ID = i;
            child.GetComponent<OptionData>().ID2 = npcId;

            string _name = string.Empty;
            Base.SetNpcHeadIcon(npcId, child.Find("icon"));
            if (npcId > -1)
            {
                _name = GameData.Npc.Name[npcId];
            }
            child.Find("name").GetComponent<Text>().text = _name;
            child.gameObject.SetActive(true);
        }
    }

    string GetSpeedup(int type)
    {
        string _info = string.Empty;
        // Type 0 is the head bonus and 1 the elder bonus, as RefreshUI calls it. A fraction such
        // as 0.15 becomes "15" with no decimals. Zero or a negative value returns an empty string,
        // which blanks the label.
        float _speed = GameData.GetNpcHerbSpeedUp(type);
        if (_speed > 0)
        {
            _info = string.Format(LanguageBase.GetString(787), (_speed * 100).ToString("f0"));
        }
        return _info;
    }

    // 删除供奉
    void DeleteElder()
    {
        // Destroy takes effect at the end of the frame, so the loop can keep enumerating children
        // while it removes them. Only the row carrying ID -99 survives.
        foreach (Transform child in elderList)
        {
            int _id = child.GetComponent<OptionData>().ID;
            if (_id != -99)
            {
                Destroy(child.gameObject);
            }
        }
    }

    void RefreshElder()
    {
        DeleteElder();
        LoadElder();
    }

    public void OpenWindow_NpcInfoMenu(int pid)
    {
        curPId = pid;
        Game.GetComponent<NpcInfoMenu>().OpenWindow(curPId);
    }

    // 查看堂主
    public void ViewHead()
    {
        int npcId = GameData.Herb.HeadId;
        if (npcId > -1)
        {
            OpenWindow_NpcInfoMenu(npcId);
        }
        else
        {
            // With no head assigned, the NPC list opens with 1 here and with 2 for an elder slot,
            // so the two slots can be told apart.
            Game.GetComponent<NpcList>().OpenWindow(1, Index, new int[] { -1, -1 });
        }
    }

    public void ViewElder(GameObject obj)
    {
        int _id = obj.GetComponent<OptionData>().ID;
        int npcId = GameData.Herb.ElderId[_id];
        if (npcId > -1)
        {
            OpenWindow_NpcInfoMenu(npcId);
        }
        else
        {
            Game.GetComponent<NpcList>().OpenWindow(2, Index, new int[] { -1, -1 });
        }
    }

    /// <summary>
    /// Rebuilds the head, the elders and the status panel after an assignment change. The event
    /// record is not reloaded.
    /// </summary>
    public void Refresh_NpcChanged()
    {
        LoadHead();
        DeleteElder();
        LoadElder();
        RefreshUI();
    }

    // 刷新ui
    void RefreshUI()
    {

        // 堂主
        headInfo.Find("speedup").GetComponent<Text>().text = GetSpeedup(0);             // 加速

        // 供奉
        elderInfo.Find("speedup").GetComponent<Text>().text = GetSpeedup(1);            // 加速

        // 药堂
        herbInfo.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Herb.Icon[GameData.Herb.HerbLevel]];          // icon
        // The level is shown 1-based, so HerbLevel 0 is displayed as 1.
        herbInfo.Find("level").GetComponent<Text>().text = string.Format(LanguageBase.GetString(788), GameData.Herb.HerbLevel + 1);        // 等级
        string _leftTime = Base.GetCountdown(GameData.Herb.HerbLeftTime);
        // The suffix is added only when a countdown exists, so an idle field stays blank.
        if (_leftTime != string.Empty) _leftTime += LanguageBase.GetString(789);
        herbInfo.Find("planting").GetComponent<Text>().text = _leftTime;            // 种植剩余时间

        herbInfo.Find("info").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Herb.Info[GameData.Herb.HerbLevel]);          // 描述

        bool _show_upgrade_btn = false;            // 显示升级按钮
        bool _show_upgrade_tip = false;            // 显示升级提示
        bool _show_upgrate_progress = false;    // 显示升级进度
        string _upgrade_state = string.Empty;       // 升级信息

        // State 1 means an upgrade is running. The bar shows the elapsed share of the next level's
        // full time. For example, 100 total with 25 left gives (100-25)/100 = 0.75.
        if (GameData.Herb.HerbUpgradeState == 1)
        {
            _show_upgrate_progress = true;
            // 升级中
            float _all = GameConfig.Herb.UpgradeNeedTime[GameData.Herb.HerbLevel + 1];
            float _time = GameData.Herb.HerbUpgradeLefeTime;
            herbInfo.Find("progress/Slider").GetComponent<Slider>().value = (_all - _time) / _all;
            _upgrade_state = LanguageBase.GetString(790) + Base.GetCountdown(_time);
        }
        else
        {
            _show_upgrade_btn = true;
            // At the last configured level the button is hidden and the max-level text shown. The
            // && below then skips the level+1 cost lookup, which would be past the end of the
            // table.
            if (GameData.Herb.HerbLevel >= GameConfig.Herb.Info.Length - 1)
            {
                _show_upgrade_btn = false;
                _upgrade_state = LanguageBase.GetString(791);
            }
            // The tip marker only lights when the player can already afford the next level.
            if (_show_upgrade_btn && GameData.Player.Money >= GameConfig.Herb.UpgradeCost[GameData.Herb.HerbLevel + 1])
            {
                _show_upgrade_tip = true;
            }
        }

        herbInfo.Find("maintain").GetComponent<Text>().text = string.Format(LanguageBase.GetString(934), GameConfig.Herb.MaintainCost[GameData.Herb.HerbLevel]);      // 运营费
        herbInfo.Find("upgradestate").GetComponent<Text>().text = _upgrade_state;           // 升级信息
        herbInfo.Find("btn_upgrade").gameObject.SetActive(_show_upgrade_btn);               // 升级按钮
        herbInfo.Find("btn_upgrade/tip").gameObject.SetActive(_show_upgrade_tip);           // 升级提示
        herbInfo.Find("progress").gameObject.SetActive(_show_upgrate_progress);             // 升级进度

        // 成药
        productInfo.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[GameConfig.Herb.ProduceId[GameData.Herb.HerbLevel]]];
        int _count = GameData.Player.OurItemsCount[GameConfig.Herb.ProduceId[GameData.Herb.HerbLevel]];
        productInfo.Find("count").GetComponent<Text>().text = _count.ToString();
        bool _show_tip = false;
        // The make-button marker lights when the held count of this level's product item reaches
        // the recipe's batch size.
        if (_count >= GameConfig.HerbRecipe.MaterialsCount[GameData.Herb.HerbLevel])
        {
            _show_tip = true;
        }
        productInfo.Find("btn_make/tip").gameObject.SetActive(_show_tip);
    }

    // 打开药堂升级界面
    public void OpenWindow_Upgrade()
    {
        // One row per configured level. With HerbLevel 1, rows 0 and 1 show the reached text, row
        // 2 shows its cost, and rows 3 and up are locked. Rows are removed only by
        // CloseWindow_Upgrade, so each open must be paired with a close.
        for (int i = 0; i < GameConfig.Herb.Info.Length; i++)
        {
            Transform child = Instantiate(upgradeList.Find("child"));
            child.SetParent(upgradeList, false);
            child.GetComponent<OptionData>().ID = i;

            bool _show_lock = false;
            bool _show_cost = false;
            string _upgrade_state = string.Empty;
            if (GameData.Herb.HerbLevel < i)
            {
                if (GameData.Herb.HerbLevel + 1 == i)
                {
                    _show_cost = true;
                    child.Find("cost/num").GetComponent<Text>().text = GameConfig.Herb.UpgradeCost[i].ToString();
                }
                else
                {
                    _show_lock = true;
                }
            }
            else if (GameData.Herb.HerbLevel >= i)
            {
                _upgrade_state = LanguageBase.GetString(792);

            }
            child.Find("state").GetComponent<Text>().text = _upgrade_state;

            child.Find("maintain").GetComponent<Text>().text = string.Format(LanguageBase.GetString(934), GameConfig.Herb.MaintainCost[i]);      // 运营费
            child.Find("lock").gameObject.SetActive(_show_lock);
            child.Find("cost").gameObject.SetActive(_show_cost);
            child.Find("info").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Herb.Info[i]);

            child.gameObject.SetActive(true);
        }
        ui_upgrade.gameObject.SetActive(true);
    }

    public void CloseWindow_Upgrade()
    {
        foreach (Transform child in upgradeList)
        {
            int _id = child.GetComponent<OptionData>().ID;
            if (_id != -99)
            {
                Destroy(child.gameObject);
            }
        }
        ui_upgrade.gameObject.SetActive(false);
    }

    // 药堂升级
    public void UpgradeHerb(GameObject obj)
    {
        // An upgrade needs a hall head; the check comes before any level or money test.
        if (GameData.Herb.HeadId == -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(793));
            return;
        }

        // The row's ID is the level it stands for, set in OpenWindow_Upgrade.
        int _level = obj.GetComponent<OptionData>().ID;
        if (_level <= GameData.Herb.HerbLevel)
        {
            // 与当前药堂等级相同，不做出理
            return;
        }
        // Together with the check above, only HerbLevel+1 gets through. At level 2, row 3 proceeds
        // and row 5 gets the insufficient-level tip.
        if (_level - 1 > GameData.Herb.HerbLevel)
        {
            // 药堂等级不足
            GameTip.SystemMsg(LanguageBase.GetString(794));
            return;
        }

        int _cost = GameConfig.Herb.UpgradeCost[_level];
        if (GameData.Player.Money < _cost)
        {
            GameTip.SystemMsg(LanguageBase.GetString(755));
            return;
        }
        // Money is taken at start. The level itself is not raised here; only the state flag and
        // the countdown from the target level's config are set, which RefreshUI then draws as
        // progress.
        GameData.SetMoney(-_cost);
        GameData.Herb.HerbUpgradeState = 1;
        GameData.Herb.HerbUpgradeLefeTime = GameConfig.Herb.UpgradeNeedTime[_level];
        GameTip.SystemMsg(LanguageBase.GetString(795));
        CloseWindow_Upgrade();
        RefreshUI();
    }

    // 药堂制药
    public void HerbMake()
    {
        if (GameData.Herb.HeadId == -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(796));
            return;
        }
        // Recipe entries are indexed by the current hall level, like the other hall tables.
        int _materialsId = GameConfig.HerbRecipe.MaterialsId[GameData.Herb.HerbLevel];
        int _materialsCount = GameConfig.HerbRecipe.MaterialsCount[GameData.Herb.HerbLevel];
        if (GameData.Player.OurItemsCount[_materialsId] < _materialsCount)
        {
            string _info = string.Format(LanguageBase.GetString(797), _materialsCount);
            GameTip.SystemMsg(_info);
            return;
        }

        // Integer division rounds the stock down to whole batches. Holding 17 with a batch of 5
        // uses 15 and keeps 2.
        int _useMaterialsCount = (GameData.Player.OurItemsCount[_materialsId] / _materialsCount) * _materialsCount;     // 使用材料的数量
        // Saved because HerbProductFinish runs later and recomputes the batch count from it.
        GameData.Herb.MaterialCount = _useMaterialsCount;
        ItemManager.UseItem(_materialsId, _useMaterialsCount);
        Game.GetComponent<CATransition>().PlayCATransition(CATransition.AniType_MakeYao);
        // Invoke looks the method up by name, so renaming HerbProductFinish would stop the result
        // without a compile error. It fires half a second before the transition's length ends.
        Invoke("HerbProductFinish", CATransition.AniType_Time - 0.5f);
    }

    void HerbProductFinish()
    {
        int _herbLevel = GameData.Herb.HerbLevel;
        // Batches = stored materials / batch size at the current level. For example, 15 / 5 gives
        // 3 weighted rolls.
        int _include = GameData.Herb.MaterialCount / GameConfig.HerbRecipe.MaterialsCount[GameData.Herb.HerbLevel];
        List<int[]> rewards = new List<int[]>();
        for (int i = 0; i < _include; i++)
        {
            // Each batch picks one index by weight, then reads the product id and count at that
            // same index from the parallel arrays.
            int _index = Base.GetRandIndexByWeight(GameConfig.HerbRecipe.Weight[_herbLevel]);
            int _materialId = GameConfig.HerbRecipe.ProductId[_herbLevel][_index];
            int _materialCount = GameConfig.HerbRecipe.ProduceCount[_herbLevel][_index];
            rewards.Add(new int[] { _materialId, _materialCount });
        }
        ItemManager.GetReward(rewards);
        GameTip.SystemMsg(LanguageBase.GetString(798));
        // Cleared after the reward so a later make starts from zero.
        GameData.Herb.MaterialCount = 0;
    }

    // 加载事件信息
    public void LoadRecord()
    {
        // The 4 here matches the one OpenWindow_Record passes to UI_Record.
        string _new = Base.GetEventRecord(4, 2);
        recordInfo.Find("new").GetComponent<Text>().text = _new;
    }

    public void OpenWindow_Record()
    {
        Game.GetComponent<UI_Record>().OpenWindow(4);
    }

    /// <summary>
    /// thisUI must be assigned before Start runs. Every other method relies on these lookups and
    /// would fail with null transforms if called first.
    /// </summary>
    void Start()
    {
        headInfo = thisUI.Find("window/img_back/head");
        elderInfo = thisUI.Find("window/img_back/elder");
        herbInfo = thisUI.Find("window/img_back/herb");
        productInfo = thisUI.Find("window/img_back/product");
        elderList = thisUI.Find("window/img_back/elder/scroll/grid");
        recordInfo = thisUI.Find("window/img_back/record");
        ui_upgrade = thisUI.Find("window/img_back/upgradeList");
        upgradeList = thisUI.Find("window/img_back/upgradeList/img_back/scroll/grid");
    }

    void Update()
    {
        // Hidden windows skip the timer entirely, so it resumes from its old value when reopened.
        if (thisUI.gameObject.activeSelf == false)
        {
            return;
        }

        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;
            RefreshUI();
        }
    }
}
