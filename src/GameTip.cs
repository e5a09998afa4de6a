/*
 * Static helpers built around the scene object named Game. The message and tip methods look it up
 * and forward text to its SystemMsg or SystemTip component, while the animation helpers use the
 * copy cached by Start. The colour helpers tint Text or Image components from GameDefine tables,
 * based on player money, gems or item quality. GetPopularMoneyNumber shortens large amounts into
 * text with a unit suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTip : MonoBehaviour {

    /// <summary>
    /// Set only in Start, so PlayUIAni and PlayUIAni_L depend on this component having started; the
    /// other helpers call GameObject.Find on every use instead.
    /// </summary>
    public static Transform Game;

    // Use this for initialization
    void Start () {
        Game = GameObject.Find("Game").transform;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public static void SystemMsg(string msg)
    {
        // Of the message and tip helpers, only this one returns silently while
        // UI_Management.LingState is true.
        if (UI_Management.LingState)
            return;
        GameObject.Find("Game").GetComponent<SystemMsg>().Msg(msg, false);
    }

    public static void SystemMsg_Big(string msg)
    {
        GameObject.Find("Game").GetComponent<SystemMsg>().Msg(msg,true);
    }

    public static void SystemMsg_Special(string msg)
    {
        GameObject.Find("Game").GetComponent<SystemMsg>().Msg_Skill(msg);
    }

    public static void SystemMsg_Special2(string msg)
    {
        GameObject.Find("Game").GetComponent<SystemMsg>().Msg_Tip(msg);
    }

    public static void SystemMsg_Special_Record(string msg)
    {
        GameObject.Find("Game").GetComponent<SystemMsg>().Msg_Skill(msg);
        // Shows the same skill-style message as SystemMsg_Special and also passes it to
        // GameLogic.Record with 0.
        GameLogic.Record(0, msg);
    }

    public static void SystemMsg_Battle(string msg)
    {
        GameObject.Find("Game").GetComponent<SystemMsg>().Msg_Battle(msg);
    }

    public static void SystemTip(string tip)
    {
        GameObject.Find("Game").GetComponent<SystemTip>().ShowTip(tip,true);
    }

    public static void SystemTip_Normal(string tip)
    {
        GameObject.Find("Game").GetComponent<SystemTip>().ShowTip(tip,false);
    }

    public static void SystemTip_Sound(string tip)
    {
        GameObject.Find("Game").GetComponent<SystemTip>().ShowTip_Sound(tip,true);
    }

    public static void SystemTip_Fire(string tip)
    {
        GameObject.Find("Game").GetComponent<SystemTip>().SystemTip_Fire(tip);
    }

    public static void SystemTip_GetBackItem(string tip)
    {
        GameObject.Find("Game").GetComponent<SystemTip>().SystemTip_GetBackItem(tip);
    }

    public static void SystemTip_ChangePosition(string tip)
    {
        GameObject.Find("Game").GetComponent<SystemTip>().SystemTip_ChangePosition(tip);
    }

    public static void SystemTip_Destroy(string tip)
    {
        GameObject.Find("Game").GetComponent<SystemTip>().SystemTip_Destroy(tip);
    }

    public static void SystemTip_OpenWindow(string tip,int type)
    {
        GameObject.Find("Game").GetComponent<SystemTip>().SystemTip_OpenWindow(tip, type);
    }

    public static void ColorCost(int cost1, long cost2,int totalType, GameObject costobj)
    {
        // totalType 0 checks Money and 1 checks Gem. cost1 is used when it is above -1, otherwise
        // cost2, so -1 marks a long cost. Example: cost1 -1, cost2 5000 and Money 3000 give the
        // not-enough colour. Any other totalType keeps costenough true.
        bool costenough = true;
        
        if (totalType == 0)
        {
            if(cost1 > -1)
            {
                if (cost1 > GameData.Player.Money)
                    costenough = false;
            }
            else
            {
                if (cost2 > GameData.Player.Money)
                    costenough = false;
            }
        }
        else if (totalType == 1)
        {
            if(cost1 > -1)
            {
                if (cost1 > GameData.Player.Gem)
                    costenough = false;
            }
            else
            {
                if (cost2 > GameData.Player.Gem)
                    costenough = false;
            }
        }
        if (costenough)//成本足够 白色
        {
            costobj.GetComponent<Text>().color = GameDefine.Text_CostNormal;
        }
        else//成本不足
        {
            costobj.GetComponent<Text>().color = GameDefine.Text_CostNotEnough;
        }
    }

    public static void ColorMoney(GameObject moneyobj)
    {
        // The label text must already be a plain integer for long.Parse.
        long mon = long.Parse(moneyobj.GetComponent<Text>().text);
        if (mon >= 10000000000)//百亿级
        {
            moneyobj.GetComponent<Text>().color = GameDefine.Text_Money[4];
            // Only this tier rewrites the text: 12345678900 is divided by 10^9 and shown with two
            // decimals as 12.35 B. Lower tiers change colour only.
            moneyobj.GetComponent<Text>().text = (mon / 1000000000f).ToString("f2") + " B";
        }
        else if (mon >= 1000000000)//十亿级
        {
            moneyobj.GetComponent<Text>().color = GameDefine.Text_Money[3];
        }
        else if (mon >= 100000000) //亿级
        {
            moneyobj.GetComponent<Text>().color = GameDefine.Text_Money[2];
        }
        else if (mon >= 10000000)  //千万级
        {
            moneyobj.GetComponent<Text>().color = GameDefine.Text_Money[1];
        }
        else
        {
            moneyobj.GetComponent<Text>().color = GameDefine.Text_Money[0];
        }
    }

    public static void ColorItemBack(int itemId, GameObject backobj)
    {
        int quality = 0;
        // Any negative id uses quality 0, the first Item_Back colour.
        if (itemId > -1)
        {
            quality = GameConfig.Item.Quality[itemId];
        }
        backobj.GetComponent<Image>().color = GameDefine.Item_Back[quality];
    }

    public static void PlayUIAni(int anitype,int num,bool big)
    {
        // Zero or negative amounts play no animation.
        if (num <= 0)
            return;
        Game.GetComponent<UI_Ani>().PlayGetMoney(anitype, num,big);
    }


    public static void PlayUIAni_L(int anitype, long num, bool big)
    {
        if (num <= 0)
            return;
        Game.GetComponent<UI_Ani>().PlayGetMoney_L(anitype, num, big);
    }

    /// <summary>
    /// English uses million and billion steps, and other languages use steps of ten thousand and a
    /// hundred million. Below the lower threshold the plain number is returned, and a .00 result
    /// drops its decimals. Examples: EN 2500000 gives 2.50 plus string 25, EN 3000000 gives 3 plus
    /// string 25, non-EN 150000 gives 15 plus string 25, and non-EN 50000 stays 50000.
    /// </summary>
    public static string GetPopularMoneyNumber(string num)
    {
        long n = long.Parse(num);
        string nn = n.ToString();
        if(PlayerPrefs.GetInt("Language") == Language.EN)
        {
            if (n >= 1000000000)
            {
                // InvariantCulture keeps '.' as the separator, so the Split below always yields
                // the decimal part in arr[1].
                nn = (n / 1000000000f).ToString("f2", System.Globalization.CultureInfo.InvariantCulture);
                string[] arr = nn.Split('.');
                if (arr[1] == "00")
                {
                    nn = arr[0];
                }
                nn += LanguageBase.GetString(26);
            }
            else if (n >= 1000000)
            {
                nn = (n / 1000000f).ToString("f2", System.Globalization.CultureInfo.InvariantCulture);
                string[] arr = nn.Split('.');
                if (arr[1] == "00")
                {
                    nn = arr[0];
                }
                nn += LanguageBase.GetString(25);
            }
        }
        else
        {
            if (n >= 100000000)
            {
                nn = (n / 100000000f).ToString("f2", System.Globalization.CultureInfo.InvariantCulture);
                string[] arr = nn.Split('.');
                if (arr[1] == "00")
                {
                    nn = arr[0];
                }
                nn += LanguageBase.GetString(26);
            }
            else if (n >= 100000)
            {
                // The threshold is 100000 but the divisor is 10000, so results here start at 10;
                // for example, 100000 gives 10.
                nn = (n / 10000f).ToString("f2", System.Globalization.CultureInfo.InvariantCulture);
                string[] arr = nn.Split('.');
                if (arr[1] == "00")
                {
                    nn = arr[0];
                }
                nn += LanguageBase.GetString(25);
            }
        }       
        return nn;
    }

}
