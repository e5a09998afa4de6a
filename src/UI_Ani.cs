/*
 * Plays money or gem pickup popups under the uiAni container. It picks the getmoney or getgem
 * template by anitype and sets the amount text at "back/num". It then delays the new popup until
 * the active ones have had their turn. The delay is the sum of each active Ani_GetMoney child's
 * remaining time, counting at most 0.5 per popup, and it goes to DelayShow along with the "big" or
 * "normal" state. PlayGetMoney_L does the same for long amounts.
 */
using UnityEngine;
using LitJson;

public class UI_Ani : MonoBehaviour {
	public Transform uiAni;
	
	public Transform getmoney;
	public Transform getgem;
	
	public void PlayGetMoney(int anitype, int num, bool big)
	{
		Transform obj = null;
		if(anitype == (int)GameDefine.AniShowIconType.Money)
		{
			obj = getmoney;
		}
		else if(anitype == (int)GameDefine.AniShowIconType.Gem)
		{
			obj = getgem;
		}
		
		float lefttime = 0;
		foreach(Transform child in uiAni)
		{
			// Only active children count, so hidden templates or finished popups under uiAni add
			// no delay. For example, active popups at 0.8, 0.3 and 0.5 give 0.5 + 0.3 + 0.5 = 1.3.
			if(child.gameObject.activeSelf)
			{
				if(child.GetComponent<Ani_GetMoney>())
				{
					float tmplefttime = child.GetComponent<Ani_GetMoney>().lefttime;
					if(tmplefttime > 0.5f)
					{
						tmplefttime = 0.5f;
					}
					lefttime += tmplefttime;
				}
			}
		}
		if(lefttime < 0)
		{
			lefttime = 0;
		}
		// This overload keeps the template's own position and rotation; SetParent with false then
		// keeps its local layout under uiAni.
		Transform tra = GameObject.Instantiate(obj) as Transform;
		tra.SetParent(uiAni, false);
		tra.Find("back/num").GetComponent<UnityEngine.UI.Text>().text = num.ToString();
		tra.gameObject.SetActive(true);
		if(big)
		{
			tra.GetComponent<Ani_GetMoney>().DelayShow(lefttime, "big");
		}
		else
		{
			tra.GetComponent<Ani_GetMoney>().DelayShow(lefttime, "normal");
		}
		// IsGetBigMoney is cleared after every popup, whether or not big was set.
		GameLogic.IsGetBigMoney = false;
	}
	public void PlayGetMoney_L(int anitype, long num, bool big)
	{
		Transform obj = null;
		if(anitype == (int)GameDefine.AniShowIconType.Money)
		{
			obj = getmoney;
		}
		else if(anitype == (int)GameDefine.AniShowIconType.Gem)
		{
			obj = getgem;
		}

		float lefttime = 0;
		foreach(Transform child in uiAni)
		{
			if(child.gameObject.activeSelf)
			{
				if(child.GetComponent<Ani_GetMoney>())
				{
					float tmplefttime = child.GetComponent<Ani_GetMoney>().lefttime;
					if(tmplefttime > 0.5f)
					{
						tmplefttime = 0.5f;
					}
					lefttime += tmplefttime;
				}
			}
		}
		if(lefttime < 0)
		{
			lefttime = 0;
		}
		Transform tra = GameObject.Instantiate(obj) as Transform;
		tra.SetParent(uiAni, false);
		tra.Find("back/num").GetComponent<UnityEngine.UI.Text>().text = num.ToString();
		tra.gameObject.SetActive(true);
		if(big)
		{
			tra.GetComponent<Ani_GetMoney>().DelayShow(lefttime, "big");
		}
		else
		{
			tra.GetComponent<Ani_GetMoney>().DelayShow(lefttime, "normal");
		}
		GameLogic.IsGetBigMoney = false;
	}
}
