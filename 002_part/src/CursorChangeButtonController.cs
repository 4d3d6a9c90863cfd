/*
 * Adds hover handling that switches a shared MouseController between its normal and onButton
 * statuses as the pointer enters and leaves.
 */
using UnityEngine;

[System.Serializable]
public class CursorChangeButtonController : ColorChangeButtonController {
    MouseController mouseController;
    
    public override void Start () {
        base.Start();
        // Looked up by clone name; if none is found, both hover handlers do nothing.
        GameObject mouseObject = GameObject.Find("MouseController(Clone)");
        if(mouseObject)
            mouseController = mouseObject.GetComponent(typeof(MouseController)) as MouseController;
    }

    //マウスポインターがボタンにいるとき
    public virtual void OnMouseEnter () {
        // Only normal becomes onButton, so other statuses are left untouched.
        if(mouseController && mouseController.mouseStatus == MouseStatus.normal)
            mouseController.mouseStatus = MouseStatus.onButton;
    }

    //マウスポインタがボタンから離れた時
    public virtual void OnMouseExit () {
        if(mouseController && mouseController.mouseStatus == MouseStatus.onButton)
            mouseController.mouseStatus = MouseStatus.normal;
    }
}
