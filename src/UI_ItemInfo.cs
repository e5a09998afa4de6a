/*
 * Shows one item's details in one of two panels: a gear panel for type 0 items, with stats and a
 * get-back button, and a consumable panel for all other types, with use and use-all buttons.
 * OpenWindow records the viewing NPC and allows get-back only for an NPC whose School entry is 0,
 * while OpenWindow_T opens with no NPC. Use and AllUse consume the item and apply its Effect, then
 * reopen the item list if it is showing. GetBack checks the NPC's current state before raising a
 * tip, and GetBack_ moves the item from the NPC's gear slots back into the player's stock.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_ItemInfo : MonoBehaviour
{
    public Transform thisUI = null;
    public Transform Game = null;

    Transform Info = null;              // 详细信息
    Transform Info2 = null;             // 详细信息2
    Transform CurInfo = null;           // 当前info

    /// <summary>
    /// Index into every GameConfig.Item table and into the player's OurItemsCount.
    /// </summary>
    int ItemIndex;                      // 当前道具id
    bool mine = false;               // 是否显示找回按钮


    // 当前角色信息
    int PId = -1;

    public void OpenWindow(int Index, int pid)
    {
        // A negative index is ignored, leaving the window in whatever state it was.
        if (Index < 0)
        {
            return;
        }
        PId = pid;
        mine = false;
        if (PId > -1)       // 堂主没有 找回按钮
        {
            // Get-back is enabled only when the NPC's School entry is 0.
            if (GameData.Npc.School[PId] == 0)
            {
                mine = true;
            }
        }
        
        ItemIndex = Index;
        DealWithData();
        LoadData();
        thisUI.gameObject.SetActive(true);
    }

    public void OpenWindow_T(int Index)
    {
        if (Index < 0)
        {
            return;
        }

        mine = false;
        ItemIndex = Index;
        PId = -1;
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
        // Type 0 uses the first panel and every other type the second. The unused panel is hidden,
        // so only one is ever visible.
        if (GameConfig.Item.Type[ItemIndex] == 0)
        {
            // 法宝
            CurInfo = Info;
            CurInfo.gameObject.SetActive(true);
            Info2.gameObject.SetActive(false);
            CurInfo.Find("quality").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Item.QualityFabaoNameId[GameConfig.Item.Quality[ItemIndex]]);
            // Attribute entries 0, 2, 3, 4 and 5 fill the five stat fields; entry 1 is not
            // displayed.
            CurInfo.Find("att/Life/num").GetComponent<Text>().text = GameConfig.Item.Attribute[ItemIndex][0].ToString();
            CurInfo.Find("att/Attack/num").GetComponent<Text>().text = GameConfig.Item.Attribute[ItemIndex][2].ToString();
            CurInfo.Find("att/Defence/num").GetComponent<Text>().text = GameConfig.Item.Attribute[ItemIndex][3].ToString();
            CurInfo.Find("att/Speed/num").GetComponent<Text>().text = GameConfig.Item.Attribute[ItemIndex][4].ToString();
            CurInfo.Find("att/Critical/num").GetComponent<Text>().text = GameConfig.Item.Attribute[ItemIndex][5].ToString();
            CurInfo.Find("btn_getback").gameObject.SetActive(mine); // 显示
            CurInfo.Find("quality").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Item.QualityFabaoNameId[GameConfig.Item.Quality[ItemIndex]]);
            // The info template gets the item level's name as {0} and attributes 0, 2 and 3 as {1}
            // to {3}.
            CurInfo.Find("info").GetComponent<Text>().text = string.Format(LanguageBase.GetString(GameConfig.Item.InfoId[ItemIndex]),
                LanguageBase.GetString(GameConfig.Level.NameId[GameConfig.Item.Level[ItemIndex]]), GameConfig.Item.Attribute[ItemIndex][0],
                GameConfig.Item.Attribute[ItemIndex][2], GameConfig.Item.Attribute[ItemIndex][3]);
        }
        else
        {
            // 消耗品
            CurInfo = Info2;
            CurInfo.gameObject.SetActive(true);
            Info.gameObject.SetActive(false);
            bool show_have = false;       // 显示已掌握状态
            bool show_use = false;       // 显示使用按钮
            bool show_alluse = false;       // 显示一键使用按钮
            // A recipe item (type 3) can be used only if its recipe is unlearned, at least one is
            // held and the item list window is open. Once learned it shows the learned marker
            // instead.
            if (GameConfig.Item.Type[ItemIndex] == 3)
            {
                int i = GameConfig.Item.Effect[ItemIndex];
                if (GameData.WeaponMaker.RecipeState[i] == 0 && GameData.Player.OurItemsCount[ItemIndex] > 0 && Game.GetComponent<UI_Items>().thisUI.gameObject.activeSelf == true)
                {
                    show_use = true;
                }
                else
                {
                    show_use = false;
                }

                if (GameData.WeaponMaker.RecipeState[i] == 1)
                {
                    show_have = true;
                }
            }
            else if (GameConfig.Item.Type[ItemIndex] == 4)
            {
                // A pack (type 4) shows use-all only when more than one is held. Other consumable
                // types show no buttons.
                if (GameData.Player.OurItemsCount[ItemIndex] > 0 && Game.GetComponent<UI_Items>().thisUI.gameObject.activeSelf == true)
                {
                    show_use = true;
                    if (GameData.Player.OurItemsCount[ItemIndex] > 1)
                    {
                        show_alluse = true;
                    }
                }
            }
            CurInfo.Find("state_have").gameObject.SetActive(show_have);
            CurInfo.Find("btn_use").gameObject.SetActive(show_use);
            CurInfo.Find("btn_alluse").gameObject.SetActive(show_alluse);
            CurInfo.Find("quality").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Item.QualityNameId[GameConfig.Item.Quality[ItemIndex]]);
            CurInfo.Find("info").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Item.InfoId[ItemIndex]);
        }

        // These fields exist in both panels, so they are set on whichever panel was chosen above.
        CurInfo.Find("name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Item.NameId[ItemIndex]);
        CurInfo.Find("type").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Item.TypeNameId[GameConfig.Item.Type[ItemIndex]]);
        CurInfo.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[ItemIndex]];
    }

    void DealWithData()
    {
        
    }

    // 找回道具
    public void GetBack()
    {
        if(PId < 0)
        {
            return;
        }

        int nowState = GameData.Npc.State[PId];   // 当前action

        // Only these four NPC states allow a get-back; any other state shows the tip and stops.
        if (nowState != GameConfig.NpcState_Study && nowState != GameConfig.NpcState_Journalist && 
            nowState != GameConfig.NpcState_Exorcist && nowState != GameConfig.NpcState_Business)
        {
            // 执行任务时才可以找回道具
            GameTip.SystemMsg(LanguageBase.GetString(799));
            return;
        }

        GameTip.SystemTip_GetBackItem(LanguageBase.GetString(801));

    }

    // 找回道具
    public void GetBack_()
    {
        // Scans each gear slot list for this NPC and clears the first slot holding the item. The
        // break returns a single copy to stock.
        for (int i = 0; i < GameData.Npc.Fabao.Count; i++)
        {
            if (GameData.Npc.Fabao[i][PId] == ItemIndex)
            {
                GameData.Npc.Fabao[i][PId] = -1;
                ItemManager.AddItem(ItemIndex, 1);
                break;
            }
        }
        // The allegiance change is applied even if no slot held the item.
        NpcManager.AddStudentAllegiance(PId, GameDefine.ReduceAllegiance_GiveBackFB);
        CloseWindow();
        // After the gear change, the NPC panel, the NPC's derived attributes and the overall power
        // are recomputed in this order.
        Game.GetComponent<UI_NpcInfo>().RefreshItem();
        Base.SetNpcRealAttribute(PId);
        GameLogic.UpdatePower();
    }

    // 使用道具
    public void Use()
    {
        // One copy is consumed before the effect. Types other than 3 and 4 are only consumed.
        ItemManager.UseItem(ItemIndex, 1);
        if (GameConfig.Item.Type[ItemIndex] == 3)
        {
            // 图纸
            int i = GameConfig.Item.Effect[ItemIndex];
            GameData.WeaponMaker.RecipeState[i] = 1;
            GameTip.SystemMsg(LanguageBase.GetString(802));
        }
        else if (GameConfig.Item.Type[ItemIndex] == 4)
        {
            // 掉落包
            Base.GetDropReward(GameConfig.Item.Effect[ItemIndex], 1);
        }
        CloseWindow();
        // Close and reopen redraws the item list with the new counts.
        if (Game.GetComponent<UI_Items>().thisUI.gameObject.activeSelf == true)
        {
            Game.GetComponent<UI_Items>().CloseWindow();
            Game.GetComponent<UI_Items>().OpenWindow_All();
        }
    }

    // 一键使用道具
    public void AllUse()
    {
        // The count is read before UseItem, so the pack reward uses the number consumed. Five
        // packs give GetDropReward(effect, 5).
        int _count = GameData.Player.OurItemsCount[ItemIndex];
        if (_count < 1)
        {
            return;
        }
        ItemManager.UseItem(ItemIndex, GameData.Player.OurItemsCount[ItemIndex]);

        // Only packs (type 4) grant anything here.
        if (GameConfig.Item.Type[ItemIndex] == 4)
        {
            // 掉落包
            Base.GetDropReward(GameConfig.Item.Effect[ItemIndex], _count);
        }
        CloseWindow();
        if (Game.GetComponent<UI_Items>().thisUI.gameObject.activeSelf == true)
        {
            Game.GetComponent<UI_Items>().CloseWindow();
            Game.GetComponent<UI_Items>().OpenWindow_All();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Both panels are looked up once; LoadData switches between them.
        Info = thisUI.Find("window/img_back");
        Info2 = thisUI.Find("window/img_back2");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
