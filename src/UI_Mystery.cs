/*
 * Runs two gem-paid draws behind shared buttons. Chou gives a weighted random item or task reward,
 * and Chou2 creates a new disciple. Each draw checks gems and the shared cooldown through
 * GameLogic.CheckCanChou, takes the gems, pauses world time, hides both buttons and plays a
 * two-second animation. It then calls its finish method by name through Invoke. The finish method
 * resets the shared cooldown, grants the result, restores the buttons through LoadData and resumes
 * world time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_Mystery : MonoBehaviour
{
    public Transform thisUI;

    public Transform Game;

    public void OpenWindow()
    {
        LoadData();
        thisUI.gameObject.SetActive(true);
    }

    public void CloseWindow()
    {
        thisUI.gameObject.SetActive(false);
        DealWithData();
    }

    private void LoadData()
    {
        thisUI.Find("window/btn_chou").gameObject.SetActive(true);
        thisUI.Find("window/btn_chou2").gameObject.SetActive(true);
        thisUI.Find("window/produce_tip").gameObject.SetActive(false);
        // Shows each draw's gem cost and colours it with GameTip.ColorCost.
        thisUI.Find("window/btn_chou/cost/num").GetComponent<Text>().text = GameDefine.ChouCostGem.ToString();
        thisUI.Find("window/btn_chou2/cost/num").GetComponent<Text>().text = GameDefine.ChouCostGem2.ToString();
        GameTip.ColorCost(GameDefine.ChouCostGem, -1L, 1, thisUI.Find("window/btn_chou/cost/num").gameObject);
        GameTip.ColorCost(GameDefine.ChouCostGem2, -1L, 1, thisUI.Find("window/btn_chou2/cost/num").gameObject);
    }

    private void DealWithData()
    {

    }

    // 神秘嘉奖
    public void Chou()
    {
        if (GameDefine.ChouCostGem > GameData.Player.Gem)
        {
            GameTip.SystemMsg(LanguageBase.GetString(832));
            return;
        }
        if (!GameLogic.CheckCanChou())
        {
            string tempStr = string.Format(LanguageBase.GetString(967), GameData.Player.ChouLeftTime);
            GameTip.SystemMsg(tempStr);
            return;
        }
        // Gems are taken before the delay, so the reward in ChouFinish comes after payment.
        GameData.SetGem(-GameDefine.ChouCostGem);

        GameLogic.WorldTimePause();
        thisUI.Find("window/btn_chou").gameObject.SetActive(false);
        thisUI.Find("window/btn_chou2").gameObject.SetActive(false);
        thisUI.Find("window/produce_tip").gameObject.SetActive(true);
        float timeLeft = 2f;
        Game.GetComponent<GameLogic>().ShowUICover(timeLeft);
        GameObject.Find("Canvas/UI/ui_ani/chou_ani").gameObject.SetActive(true);
        // Invoke finds the method by its name string, so renaming ChouFinish without changing this
        // string would stop the draw from finishing.
        Invoke("ChouFinish", timeLeft);
    }

    private void ChouFinish()
    {
        GameObject.Find("Canvas/UI/ui_ani/chou_ani").gameObject.SetActive(false);
        GameData.Player.ChouLeftTime = GameDefine.ChouTime;
        // Picks an index weighted by Mystery.Weight; an index outside the Type table shows an
        // error and returns early.
        int index = Base.GetRandIndexByWeight(GameConfig.Mystery.Weight);
        if(index < 0 || index > GameConfig.Mystery.Type.Length - 1)
        {
            GameTip.SystemMsg("出错了");
            return;
        }

        int type = GameConfig.Mystery.Type[index];
        // Type 0 rewards item Param01 with amount Param02; type 2 sends the pair -2 and Param01 to
        // GetReward; any other type grants nothing here.
        if(type == 0) // 物品
        {
            List<int[]> tempList = new List<int[]>();
            tempList.Add(new int[2] { GameConfig.Mystery.Param01[index], GameConfig.Mystery.Param02[index] });
            ItemManager.GetReward(tempList);
        }
        else if(type == 2) // 任务
        {
            List<int[]> tempList = new List<int[]>();
            tempList.Add(new int[2] { -2, GameConfig.Mystery.Param01[index] });
            ItemManager.GetReward(tempList);
        }

        // LoadData brings back both buttons and hides the tip before world time resumes.
        LoadData();
        GameLogic.CheckCanChou();
        GameLogic.WorldTimeContinue();
    }

    //垂帘听政
    public void Chou2()
    {
        if (GameDefine.ChouCostGem2 > GameData.Player.Gem)
        {
            GameTip.SystemMsg(LanguageBase.GetString(832));
            return;
        }
        if (!GameLogic.CheckCanChou())
        {
            string tempStr = string.Format(LanguageBase.GetString(968), GameData.Player.ChouLeftTime);
            GameTip.SystemMsg(tempStr);
            return;
        }
        int num = GameData.GetStudentNum();
        // A draw is refused at the global student cap or at the player's own limit, and both
        // checks happen before any gems are taken.
        if(num >= GameDefine.MaxStudentNum)
        {
            GameTip.SystemTip_Normal(LanguageBase.GetString(966));
            return;
        }
        if(GameData.Player.MaxStudentNum <= num)
        {
            GameTip.SystemMsg(LanguageBase.GetString(758));
            return;
        }
        GameData.SetGem(-GameDefine.ChouCostGem2);

        GameLogic.WorldTimePause();
        thisUI.Find("window/btn_chou").gameObject.SetActive(false);
        thisUI.Find("window/btn_chou2").gameObject.SetActive(false);
        thisUI.Find("window/produce_tip").gameObject.SetActive(true);
        float timeLeft = 2f;
        Game.GetComponent<GameLogic>().ShowUICover(timeLeft);
        GameObject.Find("Canvas/UI/ui_ani/chou_ani2").gameObject.SetActive(true);
        Invoke("ChouFinish2", timeLeft);
    }

    private void ChouFinish2()
    {
        GameObject.Find("Canvas/UI/ui_ani/chou_ani2").gameObject.SetActive(false);
        GameData.Player.ChouLeftTime = GameDefine.ChouTime;

        // Creates a new NPC through NpcManager.CreateNpc and opens its info window for viewing.
        int npcId = NpcManager.CreateNpc(3, 0, 0);
        Game.GetComponent<UI_NpcInfo>().OpenWindow2(npcId);
        GameTip.SystemTip(LanguageBase.GetString(965));

        LoadData();
        GameLogic.CheckCanChou();
        GameLogic.WorldTimeContinue();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
