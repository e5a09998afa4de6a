/*
 * Shows an NPC character's name, icon and info text from GameConfig.NpcCharacter. OpenWindow and
 * OpenWindow2 take an NPC index and a second index and look the character id up in
 * GameData.Npc.Character. OpenWindow3 takes the character id directly. Info is assigned in Start,
 * so the windows must not be opened before that.
 */
using UnityEngine;
using LitJson;

public class UI_CharacterInfo : MonoBehaviour {
	public Transform thisUI;

	private Transform Info;

	private int CharacterIndex = -1;
	private int CharacterId = -1;
	private int PId = -1;
	
	public void OpenWindow(GameObject child)
	{
		// OptionData.ID is the first index into GameData.Npc.Character and ID2 the second.
		CharacterIndex = child.GetComponent<OptionData>().ID;
		PId = child.GetComponent<OptionData>().ID2;
		CharacterId = GameData.Npc.Character[CharacterIndex][PId];
		
		DealWithData();
		LoadData();
		thisUI.gameObject.SetActive(true);
	}
	public void OpenWindow2(int Index, int pid)
	{
		CharacterIndex = Index;
		PId = pid;
		CharacterId = GameData.Npc.Character[CharacterIndex][PId];

		DealWithData();
		LoadData();
		thisUI.gameObject.SetActive(true);
	}
	public void OpenWindow3(int id)
	{
		// CharacterIndex and PId keep whatever values an earlier call left.
		CharacterId = id;
		
		DealWithData();
		LoadData();
		thisUI.gameObject.SetActive(true);
	}
	public void CloseWindow()
	{
		thisUI.gameObject.SetActive(false);
		DealWithData();
	}
	
	private void LoadData()
	{
		Info.Find("name").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(GameConfig.NpcCharacter.NameId[CharacterId]);
		Info.Find("icon").GetComponent<UnityEngine.UI.Image>().sprite = GameLogic.Icons[GameConfig.NpcCharacter.IconId[CharacterId]];
		Info.Find("info").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(GameConfig.NpcCharacter.InfoId[CharacterId]);
		Info.gameObject.SetActive(true);
	}
	private void DealWithData()
	{
	
	}
	
	// Use this for initialization
	void Start () {
		Info = thisUI.Find("window/img_back");
	}
	
	// Update is called once per frame
	void Update () {
		if(!thisUI.gameObject.activeSelf)
		{
			return;
		}
	}
}
