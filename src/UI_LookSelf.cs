using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 个人查阅界面层
/// </summary>
public class UI_LookSelf : MonoBehaviour
{
    public Transform thisUI; //界面根节点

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

    public void LoadData()
    {

    }

    void DealWithData()
    {

    }
}
