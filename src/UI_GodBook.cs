using UnityEngine;
using UnityEngine.UI;

public class UI_GodBook : MonoBehaviour
{
    public Transform thisUI;
    public Transform Game;

    public void RefreshStudentIcon()
    {
    }
}
