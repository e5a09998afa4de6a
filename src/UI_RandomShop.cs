/*
 * Lists the fixed offers in GameConfig.RandomShop and sells them for gems. Each row is cloned from
 * the grid's child template and tagged with its offer index. OpenWindow clears old rows before
 * building new ones, and Buy calls it after a purchase to rebuild the list. Start must have
 * resolved the grid and info panel first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//天机楼
public class UI_RandomShop : MonoBehaviour {

	public Transform thisUI;
	public Transform Game;
	Transform Info;
	Transform ItemList;

	#region base
	public void OpenWindow(){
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
		for (int i = 0; i < GameConfig.RandomShop.ItemId.Length; i++) {
			int itemId = GameConfig.RandomShop.ItemId[i];
			int goodscount = GameConfig.RandomShop.Count[i];

			// Unity names clones child(Clone), so Find keeps returning the original template.
			Transform tran = Instantiate(ItemList.Find("child"));
			tran.SetParent(ItemList,false);
			// The offer index stored here is what ViewItem and Buy use to read back the config
			// arrays.
			tran.GetComponent<OptionData>().ID = i;
			tran.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[itemId]];
			tran.Find("count").GetComponent<Text>().text = goodscount.ToString();
			tran.Find("btn_buy/cost").GetComponent<Text>().text = GameConfig.RandomShop.Price[i].ToString();


			// A count of 1 or less is hidden, leaving only the icon.
			if(goodscount <= 1){
				tran.Find("count").gameObject.SetActive(false);
			}

			GameTip.ColorItemBack(itemId,tran.Find("Image").gameObject);

			tran.gameObject.SetActive(true);

		}

		Info.gameObject.SetActive(true);
	}

	//数据整理
	void DealWithData(){
		foreach(Transform tran in ItemList){
			int index = tran.GetComponent<OptionData>().ID;
			if(index != -99){
				Destroy(tran.gameObject);
			}
		}
	}

	#endregion

	#region desc

	int GetDisCountPrice(int index){

		// Truncates toward zero: a price of 99 at a scale of 0.5 gives 49.
		int discount = (int)(GameConfig.RandomShop.Price[index] * GameDefine.RandomShop_DiscountScale);


		return discount;
	}


	public void ViewItem(GameObject obj){
		int index = obj.GetComponent<OptionData> ().ID;
		int itemId = GameConfig.RandomShop.ItemId [index];
		Game.GetComponent<UI_ItemInfo> ().OpenWindow_T (itemId);
	}

	public void Buy(GameObject obj){

		int index = obj.GetComponent<OptionData> ().ID;


		int price = GameConfig.RandomShop.Price[index] ;

		// If the player is short of gems, nothing is spent; a message shows and the pay window
		// opens instead.
		if (GameData.Player.Gem < price) {
			GameTip.SystemMsg(LanguageBase.GetString(832));

			Game.GetComponent<UI_Pay> ().OpenWindow ();

			return;
		}

		GameData.SetGem ( - price);

        int itemId = GameConfig.RandomShop.ItemId[index];
        int goodscount = GameConfig.RandomShop.Count[index];

        List<int[]> items = new List<int[]>();

        items.Add(new int[] { itemId, goodscount });

        ItemManager.GetReward(items);

        GameTip.SystemMsg(LanguageBase.GetString(991));

        // Reopening destroys the current rows and rebuilds them.
        OpenWindow();
	}

	#endregion

	// Use this for initialization
	void Start () {
		Info = thisUI.Find ("window/img_back");
		ItemList = thisUI.Find ("window/img_back/scroll/grid");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
