/*
 * Shows a reward panel whose claim pays GameDefine.focusAwardMoney once, when the entered code
 * matches GameDefine.focusCode. Opening pauses world time through GameLogic and closing resumes
 * it, which includes the automatic close after a successful claim.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Focus : MonoBehaviour
{
    public Transform thisUI;

    public void OpenWindow()
    {
        LoadData();

        GameLogic.WorldTimePause();
        thisUI.gameObject.SetActive(true);
    }

    public void CloseWindow()
    {
        GameLogic.WorldTimeContinue();
        thisUI.gameObject.SetActive(false);

        DealWithData();
    }

    private void LoadData() 
    {
        thisUI.Find("window/award/num").GetComponent<Text>().text = GameDefine.focusAwardMoney.ToString();
    }

    private void DealWithData()
    {
    }

    public void GetAward(Text code)
    {
        // A GetFocusAward value of 1 marks the one-time reward as taken, so later attempts only
        // get a message.
        if (GameData.Player.GetFocusAward == 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(770));        //"奖励已领取"
            return;
        }

        // The entered text must equal focusCode exactly, with no trimming or case folding.
        if (code.text != GameDefine.focusCode)
        {
            GameTip.SystemMsg(LanguageBase.GetString(771));        //"验证码不正确"
            return;
        }

        GameData.SetMoney(GameDefine.focusAwardMoney);
        GameData.Player.GetFocusAward = 1;
        Settings.CheckShare();
        GameTip.SystemMsg(LanguageBase.GetString(772));        //"领取成功"
        CloseWindow();
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
