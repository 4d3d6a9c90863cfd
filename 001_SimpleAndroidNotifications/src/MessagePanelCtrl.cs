/*
 * Drives a guide message panel: it starts transparent, and setMsgThenPopPanel fills the texts,
 * reveals it and hides the game controls. Closing runs the dismiss animation or dismissMsgPanel
 * directly, which restores the controls, calls onFinished and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanelCtrl : MonoBehaviour {

    [SerializeField]
    Text msgLabel;

    [SerializeField]
    Text titleLabel;

    [HideInInspector]
    public System.Action onFinished;

    void Awake() {
        // The panel stays invisible until setMsgThenPopPanel reveals it.
        setPanelAlpha(0);
    }

    public void setMsgThenPopPanel(string msgStr, string titleStr) {
        msgLabel.text = msgStr;
		titleLabel.text = titleStr;
        Animator anima = GetComponent<Animator>();
        if(anima!=null) {
            anima.Play("popMsgPanelAni");
        } else {
            setPanelAlpha(1);
        }
        var go = GameObject.Find("MainGameRoot");
        if(go) {
            var con = go.GetComponent<MainGameRoot>();
            if(con) {
                con.hideControl();
            }
        }
    }

    public void dismissMsgPanel() {
        var go = GameObject.Find("MainGameRoot");
        if(go) {
            var con = go.GetComponent<MainGameRoot>();
            if(con) {
                con.showControl(false);
            }
        }
        // The callback runs before Destroy, so the caller's code fires while the panel still
        // exists.
        if(onFinished!=null) {
            onFinished();
        }
        Destroy(gameObject);
    }

    public void onClickCloseButton() {
        Animator anima = GetComponent<Animator>();
        if(anima != null) {
            anima.Play("dismissMsgPanelAni");
        } else {
            // Without an Animator, the panel is dismissed immediately.
            dismissMsgPanel();
        }
    }

    void setPanelAlpha(float a) {
        CanvasGroup group = gameObject.GetComponent<CanvasGroup>();
        if(group!=null) {
            group.alpha = a;
        }
    }

    public void setMsgAlignment(int alignment) {
        // Only 0 is handled; other values keep the label's current alignment.
        if(alignment == 0) {
            msgLabel.alignment = TextAnchor.MiddleLeft;
        }
    }
}
