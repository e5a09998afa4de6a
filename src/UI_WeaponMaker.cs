/*
 * Runs the weapon maker window: a main panel with the head maker, elder slots, the item in
 * progress and the latest record, plus a pop-up recipe list where the player picks a recipe, sets
 * how many lucky items to add, and starts one make or a batch of five. The panel and the list are
 * built by cloning template children and torn down by destroying every clone whose OptionData ID
 * is not -99. The same weight-reduction path feeds both the displayed percentages and the real
 * random draw. Make and Make2 consume resources at once, then a delayed Invoke by method name runs
 * the finish step, which rolls the products, grants them and resets the in-progress state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_WeaponMaker : MonoBehaviour
{
    /// <summary>
    /// Passed unchanged to NpcList.OpenWindow together with a mode number.
    /// </summary>
    private int Index = 103;
    public Transform thisUI;
    public Transform Game;
    private Transform headInfo;
    private Transform elderInfo;
    private Transform makeInfo;
    private Transform elderList;
    private Transform UI_makeList;
    private Transform recordInfo;
    private Transform make_recipeList;
    private Transform make_produceList;
    private Transform make_materialList;
    /// <summary>
    /// Last NPC id sent to NpcInfoMenu; -1 until one is opened.
    /// </summary>
    private int curPId = -1;
    /// <summary>
    /// Index into the WeaponMaker config tables for the recipe shown in the pop-up list; starts at
    /// 0, so recipe 0 is selected the first time the list opens.
    /// </summary>
    private int curRecipe;
    /// <summary>
    /// Working copy of the lucky item count, written back to GameData on every change so Make and
    /// the finish step read the same value.
    /// </summary>
    private int luckyItemCount;
    /// <summary>
    /// Seconds since the last periodic RefreshUI; reset to 0 each time it reaches
    /// GameDefine.perWorldTime.
    /// </summary>
    private float timekeeping;
    public void OpenWindow()
    {
        // The window opens only when the study entry for the unlock policy equals 1; otherwise a
        // message is shown and nothing is built.
        if (GameData.Management.StudyFinishState[GameDefine.PolicyId_UnlockWeaponMaker] != 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(933));
            return;
        }
        // Old elder rows are destroyed before LoadData clones new ones, so reopening does not
        // duplicate them.
        DealWithData();
        LoadData();
        thisUI.gameObject.SetActive(true);
    }
    public void CloseWindow()
    {
        CloseWindow_MakeList();
        thisUI.gameObject.SetActive(false);
        // Runs after the panel is hidden so the elder clones do not linger until the next open.
        DealWithData();
    }
    private void LoadData()
    {
        LoadHead();
        LoadElder();
        LoadMake();
        LoadRecord();
        RefreshUI();
    }
    private void DealWithData()
    {
        DeleteElder();
    }
    private void LoadHead()
    {
        // Stays empty when HeadId is -1, which marks no head assigned.
        string headName = string.Empty;
        Base.SetNpcHeadIcon(GameData.WeaponMaker.HeadId, headInfo.Find("back_icon/icon"));
        if (GameData.WeaponMaker.HeadId > -1) { headName = GameData.Npc.Name[GameData.WeaponMaker.HeadId]; }
        headInfo.Find("name").GetComponent<Text>().text = headName;
    }
    private void LoadElder()
    {
        // One row per elder slot, empty slots included; a slot holding -1 shows the placeholder
        // name and no NPC name lookup.
        for (int i = 0; i < GameData.WeaponMaker.ElderId.Length; i++)
        {
            int pId = GameData.WeaponMaker.ElderId[i];            
            // The template "child" keeps its exact name, while clones get a "(Clone)" suffix, so
            // Find keeps returning the template.
            Transform obj = Instantiate(elderList.Find("child"));
            obj.SetParent(elderList, false);
            // ID is the slot index, which ViewElder uses to reread the current NPC from GameData;
            // ID2 holds the NPC id itself.
            obj.GetComponent<OptionData>().ID = i;
            obj.GetComponent<OptionData>().ID2 = pId;
            string pName = "无";
            Base.SetNpcHeadIcon(pId, obj.Find("icon"));
            if (pId > -1) { pName = GameData.Npc.Name[pId]; }
            obj.Find("name").GetComponent<Text>().text = pName;
            obj.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Type 0 is used for the head label and 1 for the elder label. Returns an empty string when
    /// the bonus is 0 or below, which blanks the label; "f0" rounds, so 12.6 shows as 13.
    /// </summary>
    private string GetLuckyup(int type)
    {
        string upstr = string.Empty;
        float up = GameData.GetNpcMakeFabaoLuckyUp(type);
        if (up>0)
        {
            upstr = string.Format(LanguageBase.GetString(1067), up.ToString("f0"));
        }
        return upstr;
    }
    private void DeleteElder()
    {
        // Templates are marked with ID -99 and survive; every other child is destroyed. Destroy
        // takes effect at the end of the frame, so clones are still present during this loop.
        foreach (Transform child in elderList)
        {
            int id = child.GetComponent<OptionData>().ID;
            if (id != -99) { Destroy(child.gameObject); }
        }
    }
    private void RefreshElder()
    {
        DeleteElder();
        LoadElder();
    }
    public void OpenWindow_NpcInfoMenu(int pid)
    {
        // Remembered in curPId before the info menu opens.
        curPId = pid;
        Game.GetComponent<NpcInfoMenu>().OpenWindow(curPId);
    }
    public void ViewHead()
    {
        int pId = GameData.WeaponMaker.HeadId;
        if (pId > -1)
        {
            OpenWindow_NpcInfoMenu(pId);
        }
        else
        {
            // With no head assigned, the NPC list opens in mode 1 so one can be chosen; ViewElder
            // uses mode 2.
            Game.GetComponent<NpcList>().OpenWindow(1, Index, new int[2] { -1, -1 });
        }
    }
    public void ViewElder(GameObject obj)
    {
        // Reads the slot index from the clicked row, then the live NPC id from GameData, so an
        // assignment changed after the row was built is still honored.
        int id = obj.GetComponent<OptionData>().ID;
        int pId = GameData.WeaponMaker.ElderId[id];
        if (pId > -1)
        {
            OpenWindow_NpcInfoMenu(pId);
        }
        else
        {
            Game.GetComponent<NpcList>().OpenWindow(2, Index, new int[2] { -1, -1 });
        }
    }
    /// <summary>
    /// Rebuilds the head, the elder rows and the bonus labels after NPC assignments change; make
    /// state and the record are left alone.
    /// </summary>
    public void Refresh_NpcChanged()
    {
        LoadHead();
        DeleteElder();
        LoadElder();
        RefreshUI();
    }
    private void LoadMake()
    {
        // MakeId is -1 when nothing is in progress; in that case the labels keep whatever they
        // last showed.
        int rId = GameData.WeaponMaker.MakeId;
        if (rId > -1)
        {
            // The first product of a recipe represents it in the panel.
            int itemid = GameConfig.WeaponMaker.ProductId[rId][0];
            makeInfo.Find("making/icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[itemid]];
            makeInfo.Find("making/name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Item.NameId[GameConfig.WeaponMaker.ProductId[rId][0]]);
        }
    }
    private void RefreshUI()
    {
        // Bonus labels are recomputed here and also from Update on a timer while the window is
        // open.
        headInfo.Find("speedup").GetComponent<Text>().text = GetLuckyup(0);
        elderInfo.Find("speedup").GetComponent<Text>().text = GetLuckyup(1);
    }
    // make list
    public void OpenWindow_MakeList()
    {
        // Restores the lucky item count saved in GameData, clamping negatives to 0.
        luckyItemCount = GameData.WeaponMaker.LuckyItemCount;
        if (luckyItemCount < 0) { luckyItemCount = 0; }
        for (int i=0;i<GameData.WeaponMaker.RecipeState.Count;i++)
        {
            // Only recipes whose state equals 1 get a row.
            if (GameData.WeaponMaker.RecipeState[i]==1)
            {
                int itemid = GameConfig.WeaponMaker.ProductId[i][0];
                Transform obj = Instantiate(make_recipeList.Find("child"));
                obj.SetParent(make_recipeList, false);
                obj.GetComponent<OptionData>().ID = i;
                obj.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[itemid]];
                obj.Find("name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Item.NameId[itemid]);
                // Rows are named by recipe index so the selection marker can be found by path, as
                // curRecipe.ToString() + "/selected".
                obj.name = i.ToString();
                obj.gameObject.SetActive(true);
            }
        }
        // Sets up the lucky item slot; its OptionData ID holds the item id.
        GameTip.ColorItemBack(GameDefine.WeaponMaker_LuckyItemId, UI_makeList.Find("img_back/lucky/item_back").gameObject);
        UI_makeList.Find("img_back/lucky").GetComponent<OptionData>().ID = GameDefine.WeaponMaker_LuckyItemId;
        UI_makeList.Find("img_back/lucky/icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[GameDefine.WeaponMaker_LuckyItemId]];
        LoadMakeListProduce();
        RefreshMakeListProduce();
        UI_makeList.gameObject.SetActive(true);
    }
    /// <summary>
    /// Builds the product icons and material rows for curRecipe. It expects the row for curRecipe
    /// to exist in the recipe list, because it turns on that row's selection marker by path.
    /// </summary>
    private void LoadMakeListProduce()
    {
        for (int i = 0; i < GameConfig.WeaponMaker.ProductId[curRecipe].Length; i++)
        {
            int itemid = GameConfig.WeaponMaker.ProductId[curRecipe][i];
            Transform obj = Instantiate(make_produceList.Find("child"));
            obj.SetParent(make_produceList, false);
            // Product rows store their position in the recipe's product array, which matches the
            // index into the probability array used by RefreshMakeListProduce and ViewProduce.
            obj.GetComponent<OptionData>().ID = i;
            GameTip.ColorItemBack(itemid, obj.gameObject);
            obj.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[itemid]];
            obj.gameObject.SetActive(true);
        }
        for (int i=0;i< GameConfig.WeaponMaker.MaterialsId[curRecipe].Length; i++)
        {
            int itemid = GameConfig.WeaponMaker.MaterialsId[curRecipe][i];
            // Material slots holding -1 are unused and get no row.
            if (itemid>-1)
            {
                int count = GameConfig.WeaponMaker.MaterialsCount[curRecipe][i];
                Transform obj = Instantiate(make_materialList.Find("child"));
                obj.SetParent(make_materialList, false);
                // Material rows store the item id itself, unlike product rows.
                obj.GetComponent<OptionData>().ID = itemid;
                GameTip.ColorItemBack(itemid, obj.gameObject);
                obj.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[itemid]];
                // Shows owned over required for one make, for example "3/5".
                obj.Find("num").GetComponent<Text>().text = string.Format("{0}/{1}", GameData.Player.OurItemsCount[itemid], count);
                obj.gameObject.SetActive(true);
            }
        }
        thisUI.Find("window/makeList/img_back/produces/cost/num").GetComponent<Text>().text = GameConfig.WeaponMaker.Cost[curRecipe].ToString();
        make_recipeList.Find(curRecipe.ToString() + "/selected").gameObject.SetActive(true);
        RefreshMakeListProduce();
    }
    private void RefreshMakeListProduce()
    {
        // Uses the same bonus and reduction path as the real draw, so the shown chances follow the
        // lucky item count and NPC bonuses.
        float othereffect = GetOtherEffect();
        float[] produceprobs = GetProducePercent(GetProduceProb(curRecipe, luckyItemCount,othereffect));
        foreach (Transform child in make_produceList)
        {
            int id = child.GetComponent<OptionData>().ID;
            // Skips the template, whose ID is -99.
            if (id > -1)
            {
                // Example: weights 0, 20 and 10 give 0.0%, 66.7% and 33.3%.
                child.Find("prob").GetComponent<Text>().text = (produceprobs[id] * 100).ToString("f1") + "%";
            }
        }
        UI_makeList.Find("img_back/lucky/num").GetComponent<Text>().text = luckyItemCount.ToString();
    }
    public void CloseWindow_MakeList()
    {
        // Destroys recipe rows and then the product and material rows; the templates with ID -99
        // stay for the next open.
        UI_makeList.gameObject.SetActive(false);
        foreach (Transform child in make_recipeList)
        {
            int id = child.GetComponent<OptionData>().ID;
            if (id != -99) { Destroy(child.gameObject); }
        }
        DeleteProduceList();
    }
    private void DeleteProduceList()
    {
        foreach (Transform child in make_produceList)
        {
            int id = child.GetComponent<OptionData>().ID;
            if (id != -99) { Destroy(child.gameObject); }
        }
        foreach (Transform child in make_materialList)
        {
            int id = child.GetComponent<OptionData>().ID;
            if (id != -99) { Destroy(child.gameObject); }
        }
    }
    public void SelectRecipe(GameObject obj)
    {
        // Hides the marker on the previous recipe before curRecipe changes, because the marker is
        // found through curRecipe's name.
        make_recipeList.Find(curRecipe.ToString() + "/selected").gameObject.SetActive(false);
        curRecipe = obj.GetComponent<OptionData>().ID;
        DeleteProduceList();
        LoadMakeListProduce();
    }
    public void ViewProduce(GameObject obj)
    {
        // The ID is a position in the product array, so the item id is read through curRecipe.
        int id = obj.GetComponent<OptionData>().ID;
        int itemid = GameConfig.WeaponMaker.ProductId[curRecipe][id];
        Game.GetComponent<UI_ItemInfo>().OpenWindow_T(itemid);
    }
    public void ViewMaterial(GameObject obj)
    {
        int itemid = obj.GetComponent<OptionData>().ID;
        Game.GetComponent<UI_ItemInfo>().OpenWindow_T(itemid);
    }
    public void ChangeLuckyItemCount(bool add)
    {
        if (add)
        {
            // At or above the limit the count is pinned to the limit and a message names it.
            if (luckyItemCount >= GameDefine.WeaponMaker_LuckyItemLimit)
            {
                luckyItemCount = GameDefine.WeaponMaker_LuckyItemLimit;
                GameTip.SystemMsg(string.Format(LanguageBase.GetString(1068), GameDefine.WeaponMaker_LuckyItemLimit));
            }
            else
            {
                // Adds one only if the player owns at least the new count, for example owning 3
                // allows counts up to 3; otherwise the click does nothing.
                int itemcount=GameData.Player.OurItemsCount[GameDefine.WeaponMaker_LuckyItemId];
                if (itemcount>=luckyItemCount+1)
                {
                    luckyItemCount += 1;
                }
            }
        }
        else
        {
            // Never drops below 0.
            if (luckyItemCount <= 0)
            {
                luckyItemCount = 0;
            }
            else
            {
                luckyItemCount -= 1;
            }
        }
        // Saved at once so Make checks and spends this count.
        GameData.WeaponMaker.LuckyItemCount = luckyItemCount;
        RefreshMakeListProduce();
    }
    public void Make()
    {
        // Checks run in order: head assigned, every material owned, money and lucky items; the
        // first failure shows its message and returns before anything is spent.
        if (GameData.WeaponMaker.HeadId==-1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1069));
            return;
        }
        bool success=true;
        for (int i=0;i< GameConfig.WeaponMaker.MaterialsId[curRecipe].Length;i++)
        {
            int itemid = GameConfig.WeaponMaker.MaterialsId[curRecipe][i];
            if (itemid>-1)
            {
                int count= GameConfig.WeaponMaker.MaterialsCount[curRecipe][i];
                int ourCount=GameData.Player.OurItemsCount[itemid];
                if (ourCount < count)
                {
                    // Stops at the first missing material.
                    success = false;
                    break;
                }
            }
        }
        if (!success)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1070));
            return;
        }
        int cost = GameConfig.WeaponMaker.Cost[curRecipe];
        if (GameData.Player.Money<cost)
        {
            GameTip.SystemMsg(LanguageBase.GetString(755));
            return;
        }
        // Guards against a saved count above what the player now owns.
        if (GameData.WeaponMaker.LuckyItemCount>GameData.Player.OurItemsCount[GameDefine.WeaponMaker_LuckyItemId])
        {
            string str = string.Format(LanguageBase.GetString(1071), LanguageBase.GetString(GameConfig.Item.NameId[GameDefine.WeaponMaker_LuckyItemId]));
            GameTip.SystemMsg(str);
            return;
        }
        // Money, materials and lucky items are all taken now, before the animation, so the finish
        // step only hands out products.
        GameData.SetMoney(-cost);
        for (int i = 0; i < GameConfig.WeaponMaker.MaterialsId[curRecipe].Length; i++)
        {
            int itemid = GameConfig.WeaponMaker.MaterialsId[curRecipe][i];
            if (itemid > -1)
            {
                int count = GameConfig.WeaponMaker.MaterialsCount[curRecipe][i];
                ItemManager.UseItem(itemid, count);
            }
        }
        if (GameData.WeaponMaker.LuckyItemCount>0)
        {
            ItemManager.UseItem(GameDefine.WeaponMaker_LuckyItemId,GameData.WeaponMaker.LuckyItemCount);
        }
        // MakeId and MakeLeftTime mark a make in progress; GetWeaponMakeProduce reads MakeId when
        // the finish step runs.
        GameData.WeaponMaker.MakeId = curRecipe;
        GameData.WeaponMaker.MakeLeftTime = GameDefine.WeaponMaker_MakeNeedTime;
        Game.GetComponent<CATransition>().PlayCATransition(CATransition.AniType_MakeFabao);
        // Invoke calls the finish method by name half a second before the transition length ends;
        // renaming WeaponMakeFinish breaks this call silently.
        Invoke("WeaponMakeFinish", CATransition.AniType_Time - 0.5f);
    }
    public void Make2()
    {
        // Batch size of five; every requirement below is multiplied by it, for example cost 200
        // becomes 1000.
        int makeCount = 5;
        if (GameData.WeaponMaker.HeadId == -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1069));
            return;
        }
        bool success = true;
        for (int i = 0; i < GameConfig.WeaponMaker.MaterialsId[curRecipe].Length; i++)
        {
            int itemid = GameConfig.WeaponMaker.MaterialsId[curRecipe][i];
            if (itemid > -1)
            {
                int count = GameConfig.WeaponMaker.MaterialsCount[curRecipe][i]*makeCount;
                int ourCount = GameData.Player.OurItemsCount[itemid];
                if (ourCount < count)
                {
                    success = false;
                    break;
                }
            }
        }
        if (!success)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1070));
            return;
        }
        int cost = GameConfig.WeaponMaker.Cost[curRecipe]* makeCount;
        if (GameData.Player.Money < cost)
        {
            GameTip.SystemMsg(LanguageBase.GetString(755));
            return;
        }
        // Each of the five makes uses the full lucky count, so 2 lucky items need 10 owned.
        if (GameData.WeaponMaker.LuckyItemCount * makeCount > GameData.Player.OurItemsCount[GameDefine.WeaponMaker_LuckyItemId])
        {
            string str = string.Format(LanguageBase.GetString(1071), LanguageBase.GetString(GameConfig.Item.NameId[GameDefine.WeaponMaker_LuckyItemId]));
            GameTip.SystemMsg(str);
            return;
        }
        GameData.SetMoney(-cost);
        for (int i = 0; i < GameConfig.WeaponMaker.MaterialsId[curRecipe].Length; i++)
        {
            int itemid = GameConfig.WeaponMaker.MaterialsId[curRecipe][i];
            if (itemid > -1)
            {
                int count = GameConfig.WeaponMaker.MaterialsCount[curRecipe][i]* makeCount;
                ItemManager.UseItem(itemid, count);
            }
        }
        if (GameData.WeaponMaker.LuckyItemCount > 0)
        {
            // Lucky items are taken for all five makes at once.
            ItemManager.UseItem(GameDefine.WeaponMaker_LuckyItemId, GameData.WeaponMaker.LuckyItemCount* makeCount);
        }
        GameData.WeaponMaker.MakeId = curRecipe;
        GameData.WeaponMaker.MakeLeftTime = GameDefine.WeaponMaker_MakeNeedTime;
        Game.GetComponent<CATransition>().PlayCATransition(CATransition.AniType_MakeFabao);
        // The batch finish is invoked by name, like the single make.
        Invoke("WeaponMakeFinish2", CATransition.AniType_Time - 0.5f);
    }
    private int GetWeaponMakeProduce()
    {
        float othereffect = GetOtherEffect();
        // Rolls for the recipe stored in GameData.WeaponMaker.MakeId, not curRecipe, using the
        // lucky count saved at make time.
        float[] probs = GetProduceProb(GameData.WeaponMaker.MakeId, GameData.WeaponMaker.LuckyItemCount, othereffect);
        int index = 0;
        List<int> indexs = new List<int>();
        List<int[]> probindex = new List<int[]>();
        // Weights are cut to int, so 19.5 counts as 19.
        int sumprob = 0;
        for (int i=0;i<probs.Length;i++)
        {
            if (probs[i]>0)
            {
                indexs.Add(i);
                // Each positive weight gets a half-open range [start, end) on a shared line; zero
                // weights get none. Weights 0, 20 and 10 give [0,20) for index 1 and [20,30) for
                // index 2.
                probindex.Add(new int[2] { sumprob, sumprob+(int)probs[i] });
                sumprob += (int)probs[i];
            }
        }
        // Random.Range with int arguments excludes the maximum, so rd lies in 0 to 29 in the
        // example above.
        int rd = Random.Range(0, probindex[probindex.Count - 1][1]);
        for (int k=0;k<indexs.Count;k++)
        {
            // The range holding rd gives the product index; if none matches, index stays 0.
            if (rd>=probindex[k][0]&&rd<probindex[k][1])
            {
                index = indexs[k];
                break;
            }
        }
        int itemId = GameConfig.WeaponMaker.ProductId[GameData.WeaponMaker.MakeId][index];
        return itemId;
    }
    // 炼器人员的加成与门派所在地的加成（地图效果类型2），显示的概率与实际炼制共用
    private float GetOtherEffect()
    {
        // The head bonus and elder bonus are summed; the scene bonus uses the scene at
        // SchoolS.SceneId[0] and applies only when its effect type is 2.
        float othereffect = GameData.GetNpcMakeFabaoLuckyUp(0) + GameData.GetNpcMakeFabaoLuckyUp(1);
        if (GameConfig.Scene.EffectType[GameData.Schools.SceneId[0]] == 2)
        {
            othereffect += GameConfig.Scene.Effect[GameData.Schools.SceneId[0]];
        }
        return othereffect;
    }
    private float[] GetProduceProb(int recipe,int luckyItemCount,float othereffect)
    {
        // Works on a copy so the config weights are not changed.
        float[] probList = new float[GameConfig.WeaponMaker.Weight[recipe].Length];
        GameConfig.WeaponMaker.Weight[recipe].CopyTo(probList, 0);
        // The total reduction is lucky items times the per-item effect, plus the other bonuses.
        float luckyItemEffect = luckyItemCount * GameDefine.WeaponMaker_LuckyItemEffect;
        float limitedValue = luckyItemEffect + othereffect;
        // A negative total leaves the weights unchanged.
        if (limitedValue < 0)
        {
            return probList;
        }
        // Removes weight from the first entries forward, moving chance toward later products.
        // Example: weights 60, 30, 10 with a reduction of 70 zero the first entry, leave 10, and
        // lower the second to 20, giving 0, 20, 10.
        for (int i = 0; i < probList.Length; i++)
        {
            if (limitedValue > 0)
            {
                if (probList[1] == 0) { break; }
                // A remainder larger than the entry uses it up and carries on; otherwise the entry
                // absorbs the rest and the loop ends on the next pass.
                if (limitedValue > probList[i])
                {
                    limitedValue -= probList[i];
                    probList[i] = 0;
                }
                else
                {
                    probList[i] -= limitedValue;
                    limitedValue = 0;
                }
            }
            else
            {
                break;
            }
        }
        return probList;
    }
    private float[] GetProducePercent(float[] probs)
    {
        // The result always has five slots; slots past the input length stay 0.
        float[] percents = new float[5];
        float total = 0;
        for (int i = 0; i < probs.Length; i++) { total += probs[i]; }
        // Each weight is divided by the sum, for example 20 of 30 gives 0.667.
        for (int i = 0; i < probs.Length; i++) { percents[i] = probs[i] / total; }
        return percents;
    }
    private void WeaponMakeFinish()
    {
        // Runs from Invoke after the transition. The list is closed first so that reopening it at
        // the end rebuilds it from fresh data.
        CloseWindow_MakeList();
        // Must run before MakeId is reset to -1 below, because the roll reads MakeId.
        int itemId = GetWeaponMakeProduce();
        List<int[]> reward = new List<int[]>();
        reward.Add(new int[2] { itemId, 1 });
        ItemManager.GetReward(reward);
        string str = string.Format(LanguageBase.GetString(1072), LanguageBase.GetString(GameConfig.Item.QualityFabaoNameId[GameConfig.Item.Quality[itemId]]), LanguageBase.GetString(GameConfig.Item.NameId[itemId]));
        GameLogic.Record(3, str);
        //random event
        if (GameData.WeaponMaker.MakeId >= 2 && Random.Range(0f, GameDefine.RandomEvent_WeaponMake_GetGemProb[0])< GameDefine.RandomEvent_WeaponMake_GetGemProb[1])
        {
            // Only recipes with index 2 or higher can trigger the gem bonus, and the check passes
            // with chance GetGemProb[1] divided by GetGemProb[0]. The int Random.Range excludes
            // the upper bound of the count range.
            int gemcount= Random.Range(GameDefine.RandomEvent_WeaponMake_GetGemCountRange[0], GameDefine.RandomEvent_WeaponMake_GetGemCountRange[1]);
            GameData.SetGem(gemcount);
            string str2 = string.Format(LanguageBase.GetString(1073), gemcount);
            GameTip.SystemTip(str2);
        }
        // -1 in both fields clears the in-progress state that Make set.
        GameData.WeaponMaker.MakeId = -1;
        GameData.WeaponMaker.MakeLeftTime = -1;
        // The saved lucky count is cleared when the player can no longer afford it for the next
        // make.
        if (GameData.Player.OurItemsCount[GameDefine.WeaponMaker_LuckyItemId] < GameData.WeaponMaker.LuckyItemCount)
        {
            GameData.WeaponMaker.LuckyItemCount = 0;
        }
        // Reopens the list with refreshed owned counts and reloads the bonus labels.
        OpenWindow_MakeList();
        RefreshUI();
    }
    private void WeaponMakeFinish2()
    {
        CloseWindow_MakeList();
        int makeCount = 5;
        List<int[]> reward = new List<int[]>();
        // Five independent rolls with the same weights; each result gets its own record entry,
        // while the reward list is granted once.
        for (int i = 0; i < makeCount; i++)
        {
            int itemId = GetWeaponMakeProduce();
            reward.Add(new int[2] { itemId, 1 });
            string str = string.Format(LanguageBase.GetString(1072), LanguageBase.GetString(GameConfig.Item.QualityFabaoNameId[GameConfig.Item.Quality[itemId]]), LanguageBase.GetString(GameConfig.Item.NameId[itemId]));
            GameLogic.Record(3, str);
        }
        ItemManager.GetReward(reward);
        // The gem bonus is rolled once for the whole batch, not per item.
        if (GameData.WeaponMaker.MakeId >= 2 && Random.Range(0f, GameDefine.RandomEvent_WeaponMake_GetGemProb[0]) < GameDefine.RandomEvent_WeaponMake_GetGemProb[1])
        {
            int gemcount = Random.Range(GameDefine.RandomEvent_WeaponMake_GetGemCountRange[0], GameDefine.RandomEvent_WeaponMake_GetGemCountRange[1]);
            GameData.SetGem(gemcount);
            string str2 = string.Format(LanguageBase.GetString(1073), gemcount);
            GameTip.SystemTip(str2);
        }
        // Same reset and lucky count check as the single finish.
        GameData.WeaponMaker.MakeId = -1;
        GameData.WeaponMaker.MakeLeftTime = -1;
        if (GameData.Player.OurItemsCount[GameDefine.WeaponMaker_LuckyItemId] < GameData.WeaponMaker.LuckyItemCount)
        {
            GameData.WeaponMaker.LuckyItemCount = 0;
        }
        OpenWindow_MakeList();
        RefreshUI();
    }
    // weapon make record
    public void LoadRecord()
    {
        // Fills the record panel with the newest event of category 3, the category the finish
        // steps record under.
        string str = Base.GetEventRecord(3, 2);
        recordInfo.Find("new").GetComponent<Text>().text = str;
    }
    public void OpenWindow_Record()
    {
        // Opens the full record window for the same category 3.
        Game.GetComponent<UI_Record>().OpenWindow(3);
    }
    // system
    void Start()
    {
        // Caches panel parts by path in the window hierarchy; these paths must match it, or later
        // Find calls on these fields fail.
        headInfo = thisUI.Find("window/img_back/head");
        elderInfo = thisUI.Find("window/img_back/elder");
        makeInfo = thisUI.Find("window/img_back/make");
        elderList = thisUI.Find("window/img_back/elder/scroll/grid");
        UI_makeList = thisUI.Find("window/makeList");
        recordInfo = thisUI.Find("window/img_back/record");
        make_recipeList = thisUI.Find("window/makeList/img_back/recipes/scroll/grid");
        make_produceList = thisUI.Find("window/makeList/img_back/produces/scroll/grid");
        make_materialList = thisUI.Find("window/makeList/img_back/produces/scroll2/grid");
    }
    void Update()
    {
        // The timer does not run while the window is hidden.
        if (!thisUI.gameObject.activeSelf)
        {
            return;
        }
        timekeeping += Time.deltaTime;
        // Every perWorldTime seconds of an open window, the head and elder bonus labels are
        // recomputed.
        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;
            RefreshUI();
        }
    }
}
