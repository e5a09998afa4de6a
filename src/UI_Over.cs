/*
 * Shows a closing panel for the school index it is given, filling nine text fields from language
 * strings 897 to 905. Tips 1 and 3 format in a name: the school's language name, or the player's
 * name for school 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class UI_Over : MonoBehaviour
{

	public Transform thisUI;

    private int schoolId=-1;

    public void OpenWindow(int school)
    {

        // A negative school index is ignored and the panel stays hidden.
        if (school<0)
        {
            return;
        }
        // Kept for LoadData, which uses it to index Schools.NameId.
        schoolId = school;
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
        string name = LanguageBase.GetString(GameData.Schools.NameId[schoolId]);
        if (schoolId==0)
        {
            name = GameData.Player.Name;
        }
        thisUI.Find("tip1").GetComponent<Text>().text = String.Format(LanguageBase.GetString(897), name);
        thisUI.Find("tip2").GetComponent<Text>().text = LanguageBase.GetString(898);
        thisUI.Find("tip3").GetComponent<Text>().text= String.Format(LanguageBase.GetString(899), name);
        thisUI.Find("tip4").GetComponent<Text>().text = LanguageBase.GetString(900);
        thisUI.Find("tip5").GetComponent<Text>().text = LanguageBase.GetString(901);
        thisUI.Find("tip6").GetComponent<Text>().text = LanguageBase.GetString(902);
        thisUI.Find("tip7").GetComponent<Text>().text = LanguageBase.GetString(903);
        thisUI.Find("tip8").GetComponent<Text>().text = LanguageBase.GetString(904);
        thisUI.Find("tip9").GetComponent<Text>().text = LanguageBase.GetString(905);
    }

	void DealWithData(){
	}


	// Use this for initialization
	void Start ()
	{
	}

	void Update ()
	{

	}
}
