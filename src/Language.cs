/*
 * Sets this object's Text to the localized string for uiString_id once at Start; later language
 * changes are not applied by this script.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour {

    public int uiString_id;//对应文件的id
    public const int EN = 2;//LanguageBase.Languages 第三行：英文

    void UpdateString()
    {
        this.gameObject.GetComponent<Text>().text = LanguageBase.GetString(uiString_id);
    }

	// Use this for initialization
	void Start ()
    {
        UpdateString();
    }

    // Update is called once per frame
    void Update () {
		
	}
}
