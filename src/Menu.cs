/*
 * Drives the save slots of the start menu. The chosen slot is written to the SaveIndex key before
 * the game scene loads, and each slot's SaveIndex-n key reads yes when it holds a save. Loading an
 * existing slot shows the loading UI and waits loadingTime, while starting or restarting a slot
 * closes the save window, plays camera effects and loads after two seconds.
 */
using UnityEngine.UI;
using UnityEngine;using UnityEngine.SceneManagement;
using System.Text;

public class Menu : MonoBehaviour {

    public Transform loadingUI;
    public Transform UICamera;
    public Transform Game;

    int confirmCount;
    int confirmCountMax=6;
    int curSaveIndex;

    public void GameStartBySaveIndex(GameObject obj)
    {
        int i = obj.GetComponent<OptionData>().ID;

        SetGameStart(i.ToString());
        EnterGame();
    }

    public void GameStart(string index)
    {
        SetGameStart(index);
        
        StartEffect();
    }

    private void SetGameStart(string index)
    {
        PlayerPrefs.SetString("SaveIndex",index);
    }

    private void EnterGame()
    {
        Invoke("ChangeScene", GameDefine.loadingTime);
		this.loadingUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// 删除存档
    /// </summary>
    /// <param name="obj"></param>
    public void Click_DeleteSave(GameObject obj)
    {
        int i = obj.GetComponent<OptionData>().ID;

        // Clicking a different slot restarts the confirmation count, so only consecutive clicks on
        // one slot count toward deletion.
        if(confirmCount>0 && i!= curSaveIndex)
        {
            confirmCount = 0;
        }

        curSaveIndex = i;
        confirmCount++;
       
        // On the sixth click (confirmCountMax), the slot is marked no and a new game starts in it;
        // earlier clicks show how many remain, e.g. 5 after the first.
        if(confirmCount>=confirmCountMax)
        {
            Restart(curSaveIndex.ToString());
            GameStart(curSaveIndex.ToString());
        }
        else
        {
            string str = string.Format(LanguageBase.GetString(719), (confirmCountMax - confirmCount).ToString());
            GameTip.SystemMsg(str);
        }
       
    }

    private void Restart(string index)
    {
        PlayerPrefs.SetString("SaveIndex-" + index, "no");
    }

    public void ReloadScene()
    {
         UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("loading");
    }

    private void ChangeScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("game");
    }

    private void StartEffect()
    {
        Game.GetComponent<UI_Save>().CloseWindow();

        UICamera.gameObject.GetComponent<WaterWaveScript>().enabled = true;
        UICamera.gameObject.GetComponent<BlurScript>().enabled = true;
        GameObject.Find("Canvas/UI/btn_start").gameObject.SetActive(false);
        GameObject.Find("Canvas/UI/btn_language").gameObject.SetActive(false);
        Invoke("ChangeScene", 2);
    }

    // Use this for initialization
    void Start () {
        Settings.MusicInit();

        bool hasSave = false;

        // Any slot marked yes shows the save button and hides the new-game start button.
        for(int i=0;i<GameDefine.MaxSaveIndex;i++)
        {
            if(PlayerPrefs.GetString("SaveIndex-"+i.ToString())=="yes")
            {
                hasSave = true;
                break;
            }
        }

        GameObject.Find("Canvas/UI/btn_save").gameObject.SetActive(hasSave);

        if(hasSave)
        {
            GameObject.Find("Canvas/UI/btn_start").gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

}
