/*
 * Sets up the review prompt: the award amount, and which button shows based on the review and
 * claim state kept in Settings.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class UI_Review : MonoBehaviour {

	public Transform thisUI;

	#region 核心代码
	public void OpenWindow(){
		
		LoadData ();
		
		thisUI.gameObject.SetActive (true);
	}
	
	public void CloseWindow(){
		
		thisUI.gameObject.SetActive(false);
		
		DealWithData ();
	}


	public void LoadData(){
		thisUI.Find ("window/award/num").GetComponent<Text> ().text = GameDefine.reviewAwardMoney.ToString ();

		// The review button is the default. After a review with no claim yet, the claim button
		// replaces it. Once the award is claimed, the award display is hidden and the review
		// button stays.
		thisUI.Find ("window/btn_review").gameObject.SetActive (true);
		thisUI.Find ("window/btn_getaward").gameObject.SetActive (false);

		if (Settings.IsPlayerReview ()) {
			if(!Settings.IsPlayerGetReviewAward()){
				thisUI.Find ("window/btn_review").gameObject.SetActive (false);
				thisUI.Find ("window/btn_getaward").gameObject.SetActive (true);
			}else {
				thisUI.Find ("window/award").gameObject.SetActive (false);
			}
		}


	}
	
	
	//数据整理
	void DealWithData(){

	}
	
	#endregion

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
