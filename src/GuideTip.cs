/*
 * Steps through guide hints stored as object paths indexed by GameData.Player.GuideTipIndex.
 * Update shows the current hint again every 0.7 seconds, and CloseGuideTip hides it and advances;
 * once the index passes MaxGuideTipNum, both stop.
 */
using UnityEngine;

public class GuideTip : MonoBehaviour {

    private float timekeeping;

    void ShowGuideTip()
    {
        if (!GameObject.Find(GameConfig.Guide.Path[GameData.Player.GuideTipIndex]).activeSelf)
        {
            GameObject.Find(GameConfig.Guide.Path[GameData.Player.GuideTipIndex]).SetActive(true);
        }
    }

    public static void CloseGuideTip(int index)
    {
        if (GameData.Player.GuideTipIndex > GameDefine.MaxGuideTipNum)
        {
            return;
        }

        // Calls for an earlier hint are ignored; e.g. at index 2, closing 2 hides hint 2 and shows
        // hint 3, while closing 1 does nothing.
        if (index > -1 && index >= GameData.Player.GuideTipIndex)
        {
            GameObject.Find(GameConfig.Guide.Path[GameData.Player.GuideTipIndex]).SetActive(false);
            GameData.Player.GuideTipIndex = index + 1;

            // Closing the last hint sets the index to MaxGuideTipNum plus 1 without showing
            // another.
            if (index < GameDefine.MaxGuideTipNum)
            {
                GameObject.Find(GameConfig.Guide.Path[GameData.Player.GuideTipIndex]).SetActive(true);
            }
        }

    }

    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
        if (GameData.Player.GuideTipIndex > GameDefine.MaxGuideTipNum)
        {
            return;
        }

        timekeeping += Time.deltaTime;

		if(timekeeping>=0.7f)
        {
            timekeeping = 0;

            ShowGuideTip();


        }
	}
}
