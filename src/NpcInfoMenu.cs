/*
 * A popup for one NPC, opened with an id, that labels its cancel button by the NPC's state, can
 * hand off to the full info window, and can remove the NPC from its role. NpcLeave clears the NPC
 * from a department head or elder slot, or from journalist, exorcist and business slots, then
 * shows a message, refreshes the department screen chosen by the index read before any change, and
 * closes. curPId is set by OpenWindow and read by every other method.
 */
using UnityEngine;
using UnityEngine.UI;

public class NpcInfoMenu: MonoBehaviour {

    public Transform thisUI;
    public Transform Game;

    /// <summary>
    /// Starts at -1; the other methods index GameData arrays with it, so OpenWindow must run first.
    /// </summary>
    public int curPId = -1;
    private int DepartmentIndex = -1;

    public void OpenWindow(int PId) {
        // Set before LoadData, which reads the NPC's state through this id.
        curPId = PId;
        DealWithData();
        LoadData();
        thisUI.gameObject.SetActive(true);
    }
    public void CloseWindow() {
        thisUI.gameObject.SetActive(false);
        DealWithData();
    }
    private void LoadData() {

        // Default label, replaced with text 850 when the NPC is a journalist.
        string btnName = LanguageBase.GetString(661);
        if (GameData.Npc.State[curPId] == GameConfig.NpcState_Journalist)
            btnName = LanguageBase.GetString(850);
        thisUI.Find("btn_cancel/Text").GetComponent<Text>().text = btnName;
    }
    private void DealWithData() {

    }
    public void ViewNpcInfo() {
        // The info window gets the same id; curPId is not reset on close.
        Game.GetComponent<UI_NpcInfo>().OpenWindow2(curPId);
        CloseWindow();
    }
    public void NpcLeave() {
        // Captured before the else branch below zeroes Department, so RefreshLeave still picks the
        // screen the NPC was in.
        DepartmentIndex = GameData.Npc.Department[curPId];
        // Early return leaves the window open and changes nothing else.
        if (GameData.Skill.HeadId == curPId && GameData.Skill.LessonState == 0) {
            GameTip.SystemMsg(LanguageBase.GetString(720));
            return;
        }

        // Position 2 clears the department's single HeadId; position 1 searches its ElderId array.
        // Index 105 or higher, or below 101, clears no slot.
        if (GameData.Npc.Position[curPId] == 2) {
            if (DepartmentIndex >= 101) {
                if (DepartmentIndex == 101)
                    GameData.Management.HeadId = -1;
                else if (DepartmentIndex == 102)
                    GameData.Skill.HeadId = -1;
                else if (DepartmentIndex == 103)
                    GameData.WeaponMaker.HeadId = -1;
                else if (DepartmentIndex == 104)
                    GameData.Herb.HeadId = -1;
            }
        }
        else if (GameData.Npc.Position[curPId] == 1) {
            if (DepartmentIndex >= 101) {
                if (DepartmentIndex == 101) {
                    // Only the first matching slot is freed; if none matches, nothing changes.
                    for (int i = 0; i < GameData.Management.ElderId.Length; i++) {
                        if (GameData.Management.ElderId[i] == curPId) {
                            GameData.Management.ElderId[i] = -1;
                            break;
                        }
                    }
                }
                else if (DepartmentIndex == 102) {
                    for (int i = 0; i < GameData.Skill.ElderId.Length; i++) {
                        if (GameData.Skill.ElderId[i] == curPId) {
                            GameData.Skill.ElderId[i] = -1;
                            break;
                        }
                    }
                }
                else if (DepartmentIndex == 103) {
                    for (int i = 0; i < GameData.WeaponMaker.ElderId.Length; i++) {
                        if (GameData.WeaponMaker.ElderId[i] == curPId) {
                            GameData.WeaponMaker.ElderId[i] = -1;
                            break;
                        }
                    }
                }
                else if (DepartmentIndex == 104) {
                    for (int i = 0; i < GameData.Herb.ElderId.Length; i++) {
                        if (GameData.Herb.ElderId[i] == curPId) {
                            GameData.Herb.ElderId[i] = -1;
                            break;
                        }
                    }
                }
            }
        }

        string msg = string.Empty;
        // Each list is searched independently, so an NPC in several is removed from each. If none
        // matches, msg stays empty and no message is shown.
        if (GameData.Npc.Position[curPId] == 0) {

            for (int i = 0; i < GameData.Player.Journalists.Count; i++) {
                if (GameData.Player.Journalists[i] == curPId) {
                    GameData.Player.Journalists.RemoveAt(i);
                    GameData.Npc.State[curPId] = GameConfig.NpcState_Study;
                    msg = string.Format(LanguageBase.GetString(721), GameData.Npc.Name[curPId]);
                    break;
                }
            }
            for (int i = 0; i < GameData.Exorcist.ExorcistId.Length; i++) {
                if (GameData.Exorcist.ExorcistId[i] == curPId) {
                    GameData.Exorcist.ExorcistId[i] = -1;
                    GameData.Npc.State[curPId] = GameConfig.NpcState_Study;
                    msg = string.Format(LanguageBase.GetString(721), GameData.Npc.Name[curPId]);
                    break;
                }
            }
            for (int i = 0; i < GameData.Business.Businessman.Length; i++) {
                if (GameData.Business.Businessman[i] == curPId) {
                    GameData.Business.Businessman[i] = -1;
                    GameData.Npc.State[curPId] = GameConfig.NpcState_Study;
                    // Freeing a businessman moves Business.State from 1 to 2; other states are
                    // kept.
                    if (GameData.Business.State == 1)
                        GameData.Business.State = 2;
                    msg = string.Format(LanguageBase.GetString(721), GameData.Npc.Name[curPId]);
                    break;
                }
            }
        }
        else {
            // Any nonzero position lands here, including ones other than 1 and 2 that cleared no
            // slot; the NPC loses its department and position and its allegiance is changed.
            GameData.Npc.Department[curPId] = 0;
            GameData.Npc.Position[curPId] = 0;
            NpcManager.AddStudentAllegiance(curPId, GameDefine.ReduceAllegiance_DeposeHead);
            msg = string.Format(LanguageBase.GetString(722), GameData.Npc.Name[curPId]);
        }

        // Dead NPCs get no message.
        if (GameData.Npc.Death[curPId] == 0 && msg != string.Empty) {
            GameTip.SystemMsg_Special2(msg);
        }

        RefreshLeave();
        CloseWindow();
    }
    private void RefreshLeave() {
        // Below 101 uses the generic department screen; for example 103 refreshes UI_WeaponMaker,
        // and 105 or more refreshes nothing.
        if (DepartmentIndex < 101)
            Game.GetComponent<UI_Department>().Refresh_NpcChanged();
        else if (DepartmentIndex == 101)
            Game.GetComponent<UI_Management>().Refresh_NpcChanged();
        else if (DepartmentIndex == 102)
            Game.GetComponent<UI_Skill>().Refresh_NpcChanged();
        else if (DepartmentIndex == 103)
            Game.GetComponent<UI_WeaponMaker>().Refresh_NpcChanged();
        else if (DepartmentIndex == 104)
            Game.GetComponent<UI_Herb>().Refresh_NpcChanged();
    }

    void Start() {

    }

    void Update() {

    }
}
