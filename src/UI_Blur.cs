/*
 * Keeps a shared count of open blurred panels in GameLogic.OpenUICount and turns the main camera's
 * BlurScript on while any are open. Turning it off waits 0.1 seconds and checks the count again,
 * so a panel opened in between keeps the blur on.
 */
using UnityEngine;
using LitJson;

public class UI_Blur : MonoBehaviour {
	void OnEnable()
	{
		GameLogic.OpenUICount++;
		Camera.main.gameObject.GetComponent<BlurScript>().enabled = true;
	}
	
	void OnDisable()
	{
		GameLogic.OpenUICount--;
		if(GameLogic.OpenUICount <= 0)
		{
			GameLogic.OpenUICount = 0;
			Invoke("DisableBlur", 0.1f);
		}
	}
	
	void DisableBlur()
	{
		if(GameLogic.OpenUICount <= 0)
		{
			Camera.main.gameObject.GetComponent<BlurScript>().enabled = false;
		}
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
