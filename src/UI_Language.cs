/*
 * Fills a scroll grid with one cloned row per LanguageNames entry when opened and destroys those
 * rows when closed; each row's OptionData ID is its index in that array.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 多语言设置界面
/// </summary>
public class UI_Language : MonoBehaviour
{
    public Transform thisUI;
    /// <summary>
    /// Set by a field initializer when the component is created, so the names come from the
    /// language in effect at that moment and are not re-read on later openings.
    /// </summary>
    string[] LanguageNames = { LanguageBase.GetString(4), LanguageBase.GetString(5) };

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //打开界面
    public void OpenWindow()
    {
        LoadData();
        this.thisUI.gameObject.SetActive(true);
    }

    //关闭界面
    public void CloseWindow()
    {
        this.thisUI.gameObject.SetActive(false);
        DealWithData();
    }

    void LoadData()
    {
        Transform gridTsf = thisUI.Find("window/scroll/grid");
        for (int i = 0; i < LanguageNames.Length; i++)
        {
            Transform child = Instantiate(gridTsf.Find("child"));
            child.SetParent(gridTsf, false);
            child.GetComponent<OptionData>().ID = i;
            child.gameObject.SetActive(true);
            child.Find("name").GetComponent<Text>().text = LanguageNames[i];
        }
    }

    void DealWithData()
    {
        Transform gridTsf = thisUI.Find("window/scroll/grid");
        foreach (Transform item in gridTsf)
        {
            var index = item.GetComponent<OptionData>().ID;
            // Rows with ID -99 are kept, so the template cloned in LoadData must carry it.
            if (index != -99)
            {
                Destroy(item.gameObject);
            }
        }
    }
}
