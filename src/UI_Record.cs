/*
 * Shows up to 100 event records of one type as rows cloned from the grid's child template.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_Record : MonoBehaviour {

	public Transform thisUI;
	Transform record_list;
	int recordType;
	List<string> recordlist = new List<string>();

	#region base
	public void OpenWindow(int record_type){
		// A fresh list on each open, since LoadData only appends to it.
		recordlist = new List<string>();
		recordType = record_type;
		DealWithData ();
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
		// Walks from the last entry back to the first, matching on the parallel EventRecordType
		// list, and stops at 100 matches.
		for (int i = GameData.Player.EventRecord.Count - 1; i >= 0; i--) {
			if(GameData.Player.EventRecordType[i] == recordType){
				recordlist.Add(GameData.Player.EventRecord[i]);
			}
			if(recordlist.Count >= 100){
				break;
			}
		}

		for (int i = 0; i < recordlist.Count; i++) {
			Transform tran = Instantiate(record_list.Find ("child"));
			tran.SetParent(record_list,false);
			tran.GetComponent<OptionData>().ID = i;
			tran.Find ("record").GetComponent<Text> ().text = recordlist[i];

			tran.gameObject.SetActive(true);
		}	
	}

	//数据整理
	void DealWithData(){
		// Rows with ID -99 stay; clones, which get IDs from 0 up, are removed.
		foreach(Transform tran in record_list){
			int index = tran.GetComponent<OptionData>().ID;
			if(index != -99){
				Destroy(tran.gameObject);
			}
		}
    }

    #endregion

    // Use this for initialization
    void Start () {
		record_list = thisUI.Find ("img_back/scroll/grid");
       

	}
	
	// Update is called once per frame
	void Update () {

	}
}
