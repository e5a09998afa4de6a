/*
 * Carries two integers on a scene object; the menu reads ID as its save slot.
 */
using UnityEngine;

public class OptionData : MonoBehaviour {

    public int ID;
    public int ID2;

    void Start () {
        
    }
    
    void Update () {
        
    }
}
