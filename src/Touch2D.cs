/*
 * Dims a sprite to half alpha when pressed and restores full alpha on release, unless the press
 * began over a UI element. Update records at each new press whether the pointer was over UI, and
 * the delayed effects read that flag.
 */
using UnityEngine;

public class Touch2D : MonoBehaviour {
    public int index;
    public Transform Game;
    bool clickedUI;

    void OnMouseDown()
    {
        // The short delay lets Update record clickedUI for this press before the effect reads it.
        Invoke("MouseDownEffect", 0.1f);
    }

    void MouseDownEffect()
    {
        if (clickedUI) return;
        Color curColor=this.gameObject.GetComponent<SpriteRenderer>().color;
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(curColor.r, curColor.g, curColor.b, 0.5f);
    }

    void OnMouseUp()
    {
        Invoke("MouseUpEffect", 0.15f);
    }

    void MouseUpEffect()
    {
        if (clickedUI) return;
        // An index of -1 leaves the sprite dimmed after release.
        if (index == -1) return;
        Color curColor = this.gameObject.GetComponent<SpriteRenderer>().color;
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(curColor.r, curColor.g, curColor.b, 1f);
    }

    
    void Update()
    {
        if (Input.GetMouseButtonDown(0) || (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            bool overUI = Input.touchCount > 0
                ? UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)
                : UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
            if (overUI)
            {
                clickedUI = true;
            }
            else
            {
                clickedUI = false;
            }
        }
    }
}
