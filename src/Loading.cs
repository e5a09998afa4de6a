/*
 * Waits 3.5 seconds and then loads a scene chosen by the "DearPlayer" preference. When that
 * preference isn't "yes", it first writes default sound, music, autosave and save-slot preferences
 * and loads build index 1; otherwise it loads index 2. The Get methods store incoming strings in
 * PlayerPrefs; GarbenixPay reads the pay discount value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    void Start()
    {
        Invoke("EnterGame", 3.5f);
    }

    public void EnterGame()
    {
        // Nothing here sets "DearPlayer", so the defaults are written again on every start until
        // that key is "yes".
        if (PlayerPrefs.GetString("DearPlayer") == "yes")
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(2);
        }
        else
        {
            PlayerPrefs.SetString("SoundOn", "yes");
            PlayerPrefs.SetString("MusicOn", "yes");
            PlayerPrefs.SetString("AutoSaveOn", "yes");
            PlayerPrefs.SetString("SaveIndex-0", "no");
            PlayerPrefs.SetString("SaveIndex-1", "no");
            PlayerPrefs.SetString("SaveIndex-2", "no");
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(1);
        }
    }

    public void GetChannel(string channel)
    {
        Debug.Log("==========Channel: " + channel);
        PlayerPrefs.SetString("Dea_Xianxia_Channel", channel);
    }

    public void GetADState(string state)
    {
        Debug.Log("==========ADState: " + state);
        PlayerPrefs.SetString("Dea_Xianxia_ADState", state);
    }

    public void GetBossState(string state)
    {
        Debug.Log("==========BossState: " + state);
        PlayerPrefs.SetString("Dea_Xianxia_BossState", state);
    }

    public void GetPayDiscountState(string state)
    {
        Debug.Log("==========PayDiscountState: " + state);
        // GarbenixPay.ClickToPay enables discounts only when this stored value is exactly "1".
        PlayerPrefs.SetString("Dea_Xianxia_PayDiscount", state);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
