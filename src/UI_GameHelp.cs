/*
 * Displays a help panel whose text is looked up from the string id passed to OpenWindow.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_GameHelp : MonoBehaviour
{
    public Transform thisUI;

    private int sId;

    public void OpenWindow(int stringId)
    {
        sId = stringId;
        LoadData();

        thisUI.gameObject.SetActive(true);
    }

    public void CloseWindow()
    {
        thisUI.gameObject.SetActive(false);

        DealWithData();
    }

    public void LoadData()
    {
        // A negative id leaves the text from the previous open in place.
        if (sId > -1)
        {
            thisUI.Find("window/txt_content").GetComponent<Text>().text = LanguageBase.GetString(sId);
        } 
    }

    private void DealWithData()
    {
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
