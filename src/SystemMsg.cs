/*
 * Shows short-lived text popups under the UI_Msg container by cloning one of four template
 * transforms and writing the message into the clone's child "msg" Text. Msg and Msg_Battle show
 * the clone at once and hand it to its Destroy component with a lifetime of 3 or 1.1. Msg_Skill
 * and Msg_Tip queue instead. They add up the remaining time of the same kind of popup already
 * under UI_Msg, counting at most 3 per popup. The total goes to DelayShow, so the new message
 * waits its turn.
 */
using UnityEngine;
using LitJson;

public class SystemMsg : MonoBehaviour {
	public Transform UI_Msg;
	public Transform SysMsg;
	public Transform SysMsg_Skill;
	public Transform SysMsg_Tip;
	public Transform SysMsg_Battle;
	
	public void Msg(string msg, bool big)
	{
		// Instantiating at the origin and then calling SetParent with worldPositionStays false
		// makes the clone take its layout from UI_Msg rather than keep world coordinates.
		Transform tra = GameObject.Instantiate(SysMsg, new Vector3(0,0,0), SysMsg.rotation) as Transform;
		tra.SetParent(UI_Msg, false);
		tra.Find("msg").GetComponent<UnityEngine.UI.Text>().text = msg;
		// Activating only after the text is set lets a template that is stored inactive produce
		// visible clones.
		tra.gameObject.SetActive(true);
		// The "big" trigger is only an extra animator trigger; the lifetime below is the same for
		// big and normal messages.
		if(big)
		{
			tra.GetComponent<Animator>().SetTrigger("big");
		}
		tra.GetComponent<Destroy>().DestroySelf(3);
	}
	
	public void Msg_Skill(string msg)
	{ 
		float lefttime = 0;
		foreach(Transform child in UI_Msg)
		{
			if(child.GetComponent<Ani_SkillMsg>())
			{
				float tmplefttime = child.GetComponent<Ani_SkillMsg>().lefttime;
				// Each popup adds at most 3, e.g. two pending skill popups with lefttime 5 and 1.2
				// give a delay of 3 + 1.2 = 4.2.
				if(tmplefttime > 3)
				{
					tmplefttime = 3;
				}
				lefttime += tmplefttime;
			}
		}
		// Only the total is clamped, so a negative lefttime on one popup still reduces the others'
		// share, e.g. 3 + (-0.5) = 2.5.
		if(lefttime < 0)
		{
			lefttime = 0;
		}
		Transform tra = GameObject.Instantiate(SysMsg_Skill, new Vector3(0,0,0), SysMsg_Skill.rotation) as Transform;
		tra.SetParent(UI_Msg, false);
		tra.Find("msg").GetComponent<UnityEngine.UI.Text>().text = msg;
		tra.GetComponent<Ani_SkillMsg>().DelayShow(lefttime);
	}
	public void Msg_Tip(string msg)
	{
		float lefttime = 0;
		foreach(Transform child in UI_Msg)
		{
			if(child.GetComponent<Ani_SkillMsg2>())
			{
				float tmplefttime = child.GetComponent<Ani_SkillMsg2>().lefttime;
				if(tmplefttime > 3)
				{
					tmplefttime = 3;
				}
				lefttime += tmplefttime;
			}
		}
		if(lefttime < 0)
		{
			lefttime = 0;
		}
		Transform tra = GameObject.Instantiate(SysMsg_Tip, new Vector3(0,0,0), SysMsg_Tip.rotation) as Transform;
		tra.SetParent(UI_Msg, false);
		tra.Find("msg").GetComponent<UnityEngine.UI.Text>().text = msg;
		tra.GetComponent<Ani_SkillMsg2>().DelayShow(lefttime);
	}
	public void Msg_Battle(string msg)
	{	
		Transform tra = GameObject.Instantiate(SysMsg_Battle, new Vector3(0,0,0), SysMsg_Battle.rotation) as Transform;
		tra.SetParent(UI_Msg, false);
		tra.Find("msg").GetComponent<UnityEngine.UI.Text>().text = msg;
		tra.gameObject.SetActive(true);
		tra.GetComponent<Destroy>().DestroySelf(1.1f);
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
