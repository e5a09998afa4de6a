/*
 * Shows a popup of rewards given as [itemId, count] pairs, merging repeats of the same id before
 * cloning one row per id from the grid template. The window's audio is muted unless the SoundOn
 * preference is yes. Each row's OptionData ID holds its item id, so ViewItem can open that item's
 * info.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_Reward : MonoBehaviour {

	public Transform thisUI;
	public Transform Game;

	Transform itemList;
	List<int[]> items = new List<int[]>();

	#region base
	public void OpenWindow(List<int[]> items_){
		// The caller's list is kept by reference, not copied; LoadData only reads it.
		items = items_;

		DealWithData ();
		LoadData ();
		if (PlayerPrefs.GetString ("SoundOn") == "yes") {
			thisUI.Find ("window").GetComponent<AudioSource> ().mute = false;
		} else {
			thisUI.Find ("window").GetComponent<AudioSource> ().mute = true;
		}
		thisUI.gameObject.SetActive (true);
	}
	
	public void CloseWindow(){
		
		thisUI.gameObject.SetActive(false);
		
		DealWithData ();
	}

	#endregion
	
	#region UI相关
	
	void LoadData(){

		//将物品按类型合并
		List<int[]> items_temp = new List<int[]> ();
		// Merges counts per id in first-seen order: [3,2], [5,1], [3,4] becomes [3,6], [5,1]. It
		// builds new arrays, so the caller's pairs stay unchanged.
		for (int i = 0; i < items.Count; i++) {
			if(items_temp.Count == 0){
				items_temp.Add(new int[]{items[i][0],items[i][1]});
			}else{
				bool isHave = false;
				for (int j = 0; j < items_temp.Count; j++) {
					if(items_temp[j][0] == items[i][0]){
						items_temp[j][1] += items[i][1];
						isHave = true;
						break;
					}
				}
				if(!isHave){
					items_temp.Add(new int[]{items[i][0],items[i][1]});
				}
			}
		}

		for (int i = 0; i < items_temp.Count; i++) {
			int itemId = items_temp[i][0];
			int goodscount = items_temp[i][1];
			
			Transform tran = Instantiate(itemList.Find("child"));
			tran.SetParent(itemList,false);
			tran.GetComponent<OptionData>().ID = itemId;

            tran.name = itemId.ToString();

			Sprite icon;
            string name = string.Empty;
			// Ids -1 and -2 are not config items: they use icons 0 and 1 and get no name.
			if(itemId == -1){
				icon = GameLogic.Icons[0];

                name = string.Empty;
			} else if(itemId == -2){
				icon = GameLogic.Icons[1];

                name = string.Empty;
			} else{
				icon = GameLogic.Icons[GameConfig.Item.IconId[itemId]];

                name = LanguageBase.GetString(GameConfig.Item.NameId[itemId]);

            }
			tran.Find("icon").GetComponent<Image>().sprite = icon;
           
			tran.Find("count").GetComponent<Text>().text = goodscount.ToString();
			tran.Find("name").GetComponent<Text>().text = name;


			GameTip.ColorItemBack(itemId,tran.gameObject);
			
			tran.gameObject.SetActive(true);
		}
	}
	
	//数据整理
	void DealWithData(){
		foreach(Transform tran in itemList){
			int index = tran.GetComponent<OptionData>().ID;
			if(index != -99){
				Destroy(tran.gameObject);
			}
		}
	}
	
	#endregion
	
	#region desc
	
	public void ViewItem(GameObject obj){
		int itemId = obj.GetComponent<OptionData> ().ID;
		Game.GetComponent<UI_ItemInfo> ().OpenWindow_T (itemId);
	}
	
	#endregion
	
	// Use this for initialization
	void Start () {
		itemList = thisUI.Find ("window/img_back/grid");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
