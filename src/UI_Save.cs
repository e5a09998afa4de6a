/*
 * Builds one row per save slot, from 0 up to MaxSaveIndex minus one, reading each slot's summary
 * from PlayerPrefs keys that start with save followed by the slot number. A slot counts as used
 * only when SaveIndex- plus its number holds yes. Used slots show name, power, first practised
 * skill and scene. Empty ones show a placeholder name and hide those parts and the delete button.
 * CloseWindow removes the cloned rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_Save : MonoBehaviour {
	
	public Transform thisUI;

	public void OpenWindow(){
		LoadData ();
		thisUI.gameObject.SetActive (true);
	}
	
	public void CloseWindow(){
		thisUI.gameObject.SetActive(false);
		DealWithData ();
	}
	

	void LoadData(){
		Transform grid = thisUI.Find ("window/scroll/grid");

		// Each clone's ID is its slot number, which keeps it apart from the -99 rows that
		// DealWithData keeps.
		for (int i = 0; i < GameDefine.MaxSaveIndex; i++) {
			Transform tran = Instantiate(grid.Find ("child"));
			tran.SetParent(grid,false);
			tran.GetComponent<OptionData>().ID = i;

			tran.gameObject.SetActive(true);

			bool showSkill = false;
			bool showPower = false;
			bool showscene = false;
			bool showDelete = false;
			if(PlayerPrefs.GetString("SaveIndex-" + i.ToString()) == "yes"){
				//名称
				tran.Find ("name").GetComponent<Text> ().text =   PlayerPrefs.GetString ("save" + i.ToString() + "Name");

				//战力
				tran.Find ("power/num").GetComponent<Text> ().text = new List<int> (PlayerPrefsX.GetIntArray ("save" + i.ToString () + "Schools_Power")) [0].ToString();

                //修行
                List<int> level = new List<int>(PlayerPrefsX.GetIntArray("save" + i.ToString() + "Skill_StudyLevel"));
                // Picks the first skill whose type is 0 and whose saved level is above 0. The
                // saved level array must be at least as long as GameConfig.Skill.Type. If no skill
                // matches, the label keeps the template's text.
                for (int j = 0; j < GameConfig.Skill.Type.Length; j++)
                {
                    if (level[j] > 0 && GameConfig.Skill.Type[j] == 0)
                    {
                        tran.Find("skill").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Skill.NameId[j]);
                        break;
                    }
                }



                //行动
                List<int> SceneId = new List<int>(PlayerPrefsX.GetIntArray("save" + i.ToString() + "Schools_SceneId"));
                // A first scene id of -1 or less leaves the scene text as it was, but the scene
                // block is still shown.
                if (SceneId[0] > -1)
                {
                    tran.Find("scene/text").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Scene.NameId[SceneId[0]]);
                }
                
				showscene = true;
				showSkill = true;
				showPower = true;
				showDelete = true;
			}else{
				tran.Find ("name").GetComponent<Text> ().text =   LanguageBase.GetString(994);
			}
				
			// Every flag starts false, so an unused slot hides all four parts.
			tran.Find ("skill").gameObject.SetActive (showSkill);
			tran.Find ("power").gameObject.SetActive (showPower);
			tran.Find ("scene").gameObject.SetActive (showscene);
			tran.Find ("btn_delete").gameObject.SetActive (showDelete);
		}
	}

	//数据整理
	void DealWithData(){
		Transform grid = thisUI.Find ("window/scroll/grid");
		foreach(Transform tran in grid){
			int index = tran.GetComponent<OptionData>().ID;
			if(index != -99){
				Destroy(tran.gameObject);
			}
		}
	}
	
	void Start () {

	}

	void Update () {
		
	}
}
