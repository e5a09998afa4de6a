using UnityEngine;

public class UI_Start : MonoBehaviour
{
	public Transform thisUI;

	public void OpenWindow ()
	{
		LoadData ();
		thisUI.gameObject.SetActive (true);
	}

	public void CloseWindow ()
	{
		thisUI.gameObject.SetActive (false);
		DealWithData ();
	}

	void LoadData ()
	{
		
	}

	void DealWithData ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
