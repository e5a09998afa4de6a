/*
 * Drives the shop window for paid goods. On each open, and every half second while it stays
 * visible, UpdateUI rewrites every priced row from GameConfig.Pay, GameLogic's bought state and
 * the discount flag in PlayerPrefs, then refreshes the gem and money totals in the exchange panel.
 * Start must run first, because it resolves the list grid and exchange panel that these methods
 * walk. The exchange part turns a slider's gem amount into a money preview through GetPerMoney.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Pay : MonoBehaviour {

	public Transform thisUI;
	Transform list;
	Transform exchange;
	/// <summary>
	/// Seconds since the last periodic refresh; Update sets it back to zero each time it reaches
	/// 0.5.
	/// </summary>
	float timekeeping = 0f;
	
	public void OpenWindow(){
		LoadData();
		thisUI.gameObject.SetActive(true);
	}
	
	public void OpenWindow2(){

		LoadData();
		thisUI.gameObject.SetActive(true);
	}


	
	public void CloseWindow(){
		thisUI.gameObject.SetActive(false);
	}
	

	void LoadData(){
		UpdateUI();
        

	}

	//数据整理
	void DealWithData(){
		// Children whose OptionData ID is -99 are kept. Destroy takes effect at the end of the
		// frame, so removing rows does not disturb this foreach.
		foreach(Transform tran in list){
			int index = tran.GetComponent<OptionData>().ID;
			if(index != -99){
				Destroy(tran.gameObject);
			}
		}
	}

	public void UpdateUI(){
        // The banner shows the rate in tenths: a PayDiscount of 0.8 gives 0.8 * 10 = 8, printed
        // with no decimals.
        if (PlayerPrefs.GetString("Dea_Xianxia_PayDiscount") == "1")
        {
            thisUI.Find("window/tip_discount").gameObject.SetActive(true);
            thisUI.Find("window/tip_discount/num").GetComponent<Text>().text = (GameDefine.PayDiscount * 10).ToString("f0");
        }
        else {
            thisUI.Find("window/tip_discount").gameObject.SetActive(false);
        }
		foreach(Transform tran in list ){
			int index = tran.GetComponent<OptionData>().ID;
			// Any ID other than -99 indexes the GameConfig.Pay arrays.
			if(index != -99){
				
				if(!GameLogic.IsGoodBought(index)){
                    // A row is discounted only when the global flag is on and its own Discount
                    // entry is 1. The new price is truncated: a Cost of 30 at a rate of 0.75 gives
                    // 22.5, which shows as 22.
                    if (PlayerPrefs.GetString("Dea_Xianxia_PayDiscount") == "1" && GameConfig.Pay.Discount[index] == 1)
                    {
                        tran.Find("btn_iap/price").gameObject.SetActive(false);
                        tran.Find("btn_iap/discount/old").GetComponent<Text>().text = GameConfig.Pay.Cost[index].ToString() + "元";
                        tran.Find("btn_iap/discount/new").GetComponent<Text>().text = ((int)(GameConfig.Pay.Cost[index] * GameDefine.PayDiscount)).ToString() + "元";
                        tran.Find("btn_iap/discount").gameObject.SetActive(true);
                    }
                    else { 
                        tran.Find("btn_iap/price").GetComponent<Text>().text = GameConfig.Pay.Cost[index].ToString() + "元";
                        tran.Find("btn_iap/price").gameObject.SetActive(true);
                        tran.Find("btn_iap/discount").gameObject.SetActive(false);
                    }

                    tran.Find("btn_iap").gameObject.SetActive(true);
					tran.Find("bought").gameObject.SetActive(false);

				}else{
					tran.Find("btn_iap").gameObject.SetActive(false);
					tran.Find("bought").gameObject.SetActive(true);

					//免广告特殊处理
					if(index == 1){
						// Item 1 hides the bought marker as well, so once bought its row shows
						// neither the buy button nor the marker.
						tran.Find("bought").gameObject.SetActive(false);
					}


				}

				// Row 5 is visible only while the ADState preference holds the string 1, whether
				// bought or not.
				if(index == 5){
					if(PlayerPrefs.GetString("Dea_Xianxia_ADState") == "1"){
						tran.gameObject.SetActive(true);
					}else{
						tran.gameObject.SetActive(false);
					}
				}
			}
		}
        // Needs exchange, set in Start, because UpdateMoney looks up its labels.
        UpdateMoney();

    
	}

	#region  游戏币互换相关

	public void OpenExchangeUI(){

	}
	
	public void CloseExchangeUI(){
		exchange.gameObject.SetActive (false);
	}

	void InitExchange(){
		// The slider runs from 0 to the current gem count, so no more gems than the player holds
		// can be picked.
		exchange.Find ("img_back/Slider").GetComponent<Slider> ().value = 0;
		exchange.Find ("img_back/Slider").GetComponent<Slider> ().minValue = 0;
		exchange.Find ("img_back/Slider").GetComponent<Slider> ().maxValue = GameData.Player.Gem;

		exchange.Find ("img_back/scaletip").GetComponent<Text> ().text = string.Format (LanguageBase.GetString (414),(int)(GameData.GetMoneyScale () * GameDefine.StartGemExchangeMoney));
	}

	void UpdateMoney(){
		exchange.Find ("img_back/gem/num").GetComponent<Text> ().text = GameData.Player.Gem.ToString();
		exchange.Find ("img_back/money/num").GetComponent<Text> ().text = GameData.Player.Money.ToString();
	}

	void UpdateExchange(int gem){
		if (gem == 0) {
			exchange.Find ("img_back/gem/change").gameObject.SetActive (false);
			exchange.Find ("img_back/gem/-").gameObject.SetActive (false);
			exchange.Find ("img_back/money/change").gameObject.SetActive (false);
			exchange.Find ("img_back/money/+").gameObject.SetActive (false);
		} else {
			exchange.Find ("img_back/gem/change").gameObject.SetActive (true);
			exchange.Find ("img_back/gem/-").gameObject.SetActive (true);
			exchange.Find ("img_back/money/change").gameObject.SetActive (true);
			exchange.Find ("img_back/money/+").gameObject.SetActive (true);

			exchange.Find ("img_back/gem/change").GetComponent<Text> ().text = gem.ToString();
			// The product is taken in long: 100000 gems at 50000 per gem is 5,000,000,000, which
			// is beyond int's range.
			exchange.Find ("img_back/money/change").GetComponent<Text> ().text = GameTip.GetPopularMoneyNumber(((long)gem * (long)GetPerMoney()).ToString());
		}
	}

	public void OnExchange(){

		// The slider value is a float, and the cast truncates it to whole gems.
		int gem = (int)exchange.Find ("img_back/Slider").GetComponent<Slider> ().value;
		UpdateExchange (gem);
	}

	public void Exchange(){

	}

	int GetPerMoney(){
		// The base rate is scaled by GetMoneyScale and truncated to int; InitExchange shows the
		// same product in its tip.
		return (int)(GameDefine.StartGemExchangeMoney * GameData.GetMoneyScale ());
	}

    
	#endregion

	// Use this for initialization
	void Start () {
		list = thisUI.Find ("window/list/grid");
		exchange = thisUI.Find ("window/exchange");
	}
	
	// Update is called once per frame
	void Update () {
		// While the window is hidden the timer does not advance, so refreshes only happen while it
		// is open.
		if (!thisUI.gameObject.activeSelf) {
			return;
		}

		timekeeping += Time.deltaTime;
		if (timekeeping >= 0.5f) {
			timekeeping = 0f;
			UpdateUI();
		}

	}
}
