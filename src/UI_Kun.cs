/*
 * Lists the bosses in GameDefine.KunList as rows showing icon, name, info, Lifespan as power, and
 * the drop rewards, and starts battles against them. Bosses unlock in order: index i needs
 * killKunState[i-1] to be 1, and a boss whose own state is 1 shows as done with its rewards
 * hidden. Attack pits the player's characters in the boss scene against a newly created boss.
 * BattleFinish removes that boss and, on a win, records the kill and grants the drop. While open,
 * RefreshUI re-reads kill states every perWorldTime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 世界BOSS界面层
/// </summary>
public class UI_Kun : MonoBehaviour
{
    public Transform thisUI;
    public Transform Game;
    Transform kunlist;
    float timekeeping;

    // Use this for initialization
    void Start()
    {
        kunlist = thisUI.Find("window/img_back/list/scroll/grid");
    }

    // Update is called once per frame
    void Update()
    {
        if (!this.thisUI.gameObject.activeSelf) return;

        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime) { timekeeping = 0; RefreshUI(); }
    }

    //打开界面
    public void OpenWindow()
    {
        LoadData();
        this.thisUI.gameObject.SetActive(true);
    }

    //关闭界面
    public void CloseWindow()
    {
        this.thisUI.gameObject.SetActive(false);
        DealWithData();
    }

    void LoadData()
    {
        for (int i = 0; i < GameDefine.KunList.Length; i++)
        {
            Transform child = Instantiate(kunlist.Find("child"));
            child.SetParent(kunlist, false);
            // A row's ID is its index into KunList, which Attack, ViewItem and RefreshUI use.
            child.GetComponent<OptionData>().ID = i;
            int prefabid = GameDefine.KunList[i];
            child.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.NpcPrefab.IconId[prefabid]];
            child.Find("name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.NpcPrefab.NameId[prefabid]);
            child.Find("info").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.NpcPrefab.InfoId[prefabid]);
            child.Find("power/num").GetComponent<Text>().text = GameConfig.NpcPrefab.Lifespan[prefabid].ToString();
            // DropId[0] selects the drop table, and -1 hides the item icons.
            int dropId = GameConfig.NpcPrefab.DropId[prefabid][0];
            if (dropId == -1)
            {
                child.Find("reward/items").gameObject.SetActive(false);
            }
            else
            {
                child.Find("reward/money/num").GetComponent<Text>().text = GameConfig.Drop.Money_Max[dropId].ToString();
                child.Find("reward/gem/num").GetComponent<Text>().text = GameConfig.Drop.Gem_Max[dropId].ToString();
                // Only slots with an item id above -1 get an icon. Each icon stores the boss index
                // as ID and slot j as ID2 so ViewItem can look the item up again.
                for (int j = 0; j < GameConfig.Drop.Item2Id[dropId].Length; j++)
                {
                    int item = GameConfig.Drop.Item2Id[dropId][j];
                    if (item > -1)
                    {
                        Transform childItem = Instantiate(child.Find("reward/items/child"));
                        childItem.SetParent(child.Find("reward/items"), false);
                        childItem.GetComponent<OptionData>().ID = i;
                        childItem.GetComponent<OptionData>().ID2 = j;
                        childItem.GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[item]];
                        childItem.gameObject.SetActive(true);
                    }
                }
                child.Find("reward/items").gameObject.SetActive(true);
            }
            child.gameObject.SetActive(true);
        }

        RefreshUI();
    }

    void DealWithData()
    {
        // Destroying a row also removes the item icons cloned inside it, and rows with ID -99 are
        // kept.
        foreach (Transform item in kunlist)
        {
            var node = item.GetComponent<OptionData>().ID;
            if (node != -99)
            {
                Destroy(item.gameObject);
            }
        }
    }

    public void ViewStudent()
    {
        // Mode 6 of the character list for the boss scene; CallStudent uses mode 7.
        Game.GetComponent<NpcList>().OpenWindow(6, GameDefine.KunSceneId, new int[] { -1, -1 });
    }

    public void CallStudent()
    {
        Game.GetComponent<NpcList>().OpenWindow(7, GameDefine.KunSceneId, new int[] { -1, -1 });
    }

    public void Attack(GameObject obj)
    {
        int kunIndex = obj.GetComponent<OptionData>().ID;
        // Checks run in order: the previous boss must be killed, this boss must not be killed yet,
        // the scene must hold own characters, and the first of them must not already be fighting.
        if (kunIndex > 0 && GameData.Player.killKunState[kunIndex - 1] == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(947));
            return;
        }
        if (GameData.Player.killKunState[kunIndex] == 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(948));
            return;
        }
        //根据当前状态判断是否允许战斗
        List<List<int>> npcList = GameData.GetSchoolNpcListByScene(GameDefine.KunSceneId);
        // Group 0 of the scene's school list is used as the player's side.
        if (npcList[0].Count == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(949));
            return;
        }
        if (npcList[0].Count > 0 && GameData.Npc.State[npcList[0][0]] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(950));
            return;
        }
        List<int> mineList = npcList[0];
        List<int> otherList = new List<int>();
        // Each attack creates a new boss from its prefab id, and it is the only opponent.
        int npcId = NpcManager.CreateNpc_(GameDefine.KunList[kunIndex], -1);
        otherList.Add(npcId);
        this.Game.GetComponent<GameLogic>().CreateBattle(mineList, otherList, true);
    }

    public void BattleFinish(int npcId, bool win)
    {
        // Negative ids and non-boss prefabs return at once, so results of other battles pass
        // through untouched.
        if (npcId < 0)
        {
            return;
        }
        int prefabId = GameData.Npc.PrefabId[npcId];
        if (GameConfig.NpcPrefab.Type[prefabId] != GameConfig.NpcPrefabType_KunBoss)
        {
            return;
        }
        //先摧毁异兽，再处理战斗结果
        NpcManager.NpcDie(npcId);
        if (win)
        {
            int index = 0;
            // Maps the prefab back to its first KunList index, with index defaulting to 0.
            for (int i = 0; i < GameDefine.KunList.Length; i++)
            {
                if (GameDefine.KunList[i] == prefabId)
                {
                    index = i;
                    break;
                }
            }
            GameData.Player.killKunState[index] = 1;
            // DropId[0] and DropId[1] are both passed to the reward roll.
            Base.GetDropReward(GameConfig.NpcPrefab.DropId[prefabId][0], GameConfig.NpcPrefab.DropId[prefabId][1]);
            RefreshUI();
        }
    }

    public void ViewItem(GameObject obj)
    {
        int kunIndex = obj.GetComponent<OptionData>().ID;
        int itemIndex = obj.GetComponent<OptionData>().ID2;
        // Negative indices come from rows with no item and are ignored.
        if (kunIndex < 0)
        {
            return;
        }
        if (itemIndex < 0)
        {
            return;
        }
        int prefabId = GameDefine.KunList[kunIndex];
        int dropId = GameConfig.NpcPrefab.DropId[prefabId][0];
        int itemId = GameConfig.Drop.Item2Id[dropId][itemIndex];
        Game.GetComponent<UI_ItemInfo>().OpenWindow_T(itemId);
    }

    public void RefreshUI()
    {
        foreach (Transform child in kunlist)
        {
            int id = child.GetComponent<OptionData>().ID;
            // Only rows with a non-negative ID are updated. For example, with states {1,0}, boss 1
            // shows unlocked and not done, while boss 0 shows done with its rewards hidden.
            if (id > -1)
            {
                bool lockObj = false;
                bool done = false;
                bool reward = true;
                if (id > 0 && GameData.Player.killKunState[id - 1] == 0)
                {
                    lockObj = true;
                }
                if (GameData.Player.killKunState[id] == 1)
                {
                    done = true;
                    reward = false;
                }
                child.Find("lock").gameObject.SetActive(lockObj);
                child.Find("done").gameObject.SetActive(done);
                child.Find("reward").gameObject.SetActive(reward);
            }
        }
    }
}
