/*
 * Shows two recharge milestones against the total stored under the recharge PlayerPrefs key, and
 * gives a student NPC for each milestone reached. GetStudent checks the chosen tier's claim flag
 * and threshold, marks the tier as claimed, creates the NPC through NpcManager and opens its info
 * window. While the window is open, Update reruns RefreshUI every half second, so claimed tiers
 * switch to their claimed look.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

//充值奖励
public class UI_RechargeReward : MonoBehaviour {
	public Transform thisUI;
	public Transform Game;

	
	float timekeeping = 0f;

	#region base
	public void OpenWindow(){

		LoadData ();

		thisUI.gameObject.SetActive (true);
	}
	
	public void CloseWindow(){

		thisUI.gameObject.SetActive(false);

		DealWithData ();
	}

    #endregion

    #region UI相关

    void LoadData(){
		thisUI.Find("window/desc1").GetComponent<Text>().text = string.Format(LanguageBase.GetString(886),GameDefine.RechargeRewardNeed01);
		thisUI.Find("window/desc2").GetComponent<Text>().text = string.Format(LanguageBase.GetString(886),GameDefine.RechargeRewardNeed02);
		RefreshUI ();
	}
	



	//数据整理
	void DealWithData(){
	}

	#endregion

	#region 接受

	/// <summary>
	/// An index of 0 or 1 selects the tier; any other value leaves npcId at -1, and the call does
	/// nothing.
	/// </summary>
	public void GetStudent(int index){

		int npcId = -1;

        if (index == 0)
        {
            // A tier already claimed returns silently. Below the threshold, the player is sent to
            // the pay window instead.
            if(GameData.Player.RechargeReward01 == "get"){
                return;
            }
            if (PlayerPrefs.GetInt("recharge") < GameDefine.RechargeRewardNeed01)
            {
                GameTip.SystemMsg(LanguageBase.GetString(992));
                Game.GetComponent<UI_Pay>().OpenWindow();
                return;
            }

            // The flag is set before the NPC is created, so a second call stops at the check
            // above.
            GameData.Player.RechargeReward01 = "get";

            //获取学生
            npcId = NpcManager.CreateNpc(9, 0, 0);

        }
		
        if (index == 1)
        {
            if (GameData.Player.RechargeReward02 == "get")
            {
                return;
            }
            if (PlayerPrefs.GetInt("recharge") < GameDefine.RechargeRewardNeed02)
            {
                GameTip.SystemMsg(LanguageBase.GetString(992));
                Game.GetComponent<UI_Pay>().OpenWindow();
				return;
			}

            GameData.Player.RechargeReward02 = "get";

			//获取学生
			int level = 9;
			// The second tier creates the NPC at level 9, writes that level into the first
			// skill-level table for it, and then recomputes its attributes.
			npcId = NpcManager.CreateNpc (9,level,0);
			GameData.Npc.SkillLevel[0][npcId] = level;
			Base.SetNpcRealAttribute(npcId);

			Game.GetComponent<UI_NpcInfo>().OpenWindow2(npcId);
		
		}

		if (npcId > -1) {
			GameTip.SystemMsg(LanguageBase.GetString(993));
			Game.GetComponent<UI_NpcInfo>().OpenWindow2(npcId);
		}
		
	}
	#endregion

	#region UI方法
	
	/// <summary>
	/// Only hides the button and description of claimed tiers; nothing here shows them again.
	/// </summary>
	void RefreshUI(){
		// The total is read again on each refresh, so a recharge made while the window is open
		// shows within half a second.
		thisUI.Find("window/recharge/num").GetComponent<Text>().text = PlayerPrefs.GetInt("recharge").ToString ();
		if (GameData.Player.RechargeReward01 == "get") {
			thisUI.Find("window/state1").gameObject.SetActive(true);
			thisUI.Find("window/btn_get").gameObject.SetActive(false);
            thisUI.Find("window/desc1").gameObject.SetActive(false);
        }
		if (GameData.Player.RechargeReward02 == "get") {
			thisUI.Find("window/state2").gameObject.SetActive(true);
			thisUI.Find("window/btn_get2").gameObject.SetActive(false);
            thisUI.Find("window/desc2").gameObject.SetActive(false);
        }
    }
	#endregion
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (!thisUI.gameObject.activeSelf) {
			return;
		}
		
		timekeeping += Time.deltaTime;
		if (timekeeping >= 0.5f) {
			timekeeping = 0f;
			RefreshUI();
		}
		
	}
}
