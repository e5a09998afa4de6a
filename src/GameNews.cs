/*
 * Records news entries in GameData.News by appending one value to each of six parallel lists, so
 * one index is shared by Info, State, EffectType, Effect, CreateTime and EffectiveTime. SendNews
 * builds an entry from fixed values. SendNewsById copies text and effect fields from the
 * GameConfig.News tables and also shows the text as a system tip. DealWithNews later marks an
 * entry by that shared index.
 */
using UnityEngine;

public class GameNews : MonoBehaviour {

    public static void SendNews(int newsType)
    {
        string info = string.Empty;
        int state = 0;
        int effect = 0;
        float effectiveTime = 0;

        //欢迎新人
        if (newsType == 0)
        {
            info = "欢迎";
        }

        // newsType fills the effectType slot, and state stays 0 here while SendNewsById writes 1.
        Send(info,state,newsType,effect,effectiveTime);
    }

    public static void SendNewsById(int newsId)
    {
        string info = LanguageBase.GetString(GameConfig.News.InfoId[newsId]);
        int state = 1;
        int effectType = GameConfig.News.EffectType[newsId];
        int effect = GameConfig.News.Effect[newsId];
        float effectiveTime = GameConfig.News.EffectiveTime[newsId];
        Send(info, state, effectType, effect, effectiveTime);
        //新的情报
        GameTip.SystemTip(info);
    }

    public static void Send(string info, int state, int effectType, int effect, float effectiveTime)
    {
        // All six lists must grow together; missing one would shift indexes so a newsId no longer
        // matches across them.
        GameData.News.Info.Add(info);
        GameData.News.State.Add(state);
        GameData.News.EffectType.Add(effectType);
        GameData.News.Effect.Add(effect);
        GameData.News.CreateTime.Add(System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
        GameData.News.EffectiveTime.Add(effectiveTime);
    }

    public static void DealWithNews(int newsId,bool sel)
    {
        if (sel)//选择第一个
        {
            if (GameData.News.EffectType[newsId] == 0)
            {

            }
            else if(GameData.News.EffectType[newsId] == 1)
            {

            }
           
        }
        else
        {
            if (GameData.News.EffectType[newsId] == 0)
            {

            }
            else if(GameData.News.EffectType[newsId] == 1)
            {

            }
        }
        GameData.News.State[newsId] = 1;
    }

    public static void DealWithNewsOnExpired(int newsId)
    {
        if (GameData.News.EffectType[newsId] == 0)
        {
            
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
