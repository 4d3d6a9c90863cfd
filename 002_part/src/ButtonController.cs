/*
 * Turns a GUITexture into a clickable button. Each active frame it rebuilds a hit rectangle from
 * the texture's screen rect, and a left mouse release inside it calls the delegate's
 * onButtonPress. Subclasses restyle the button through setButtonColor, which Start and
 * setButtonActive call.
 */
using UnityEngine;

[System.Serializable]
public class ButtonController : MonoBehaviour {
    public float touchRate = 1f;    //タッチ判定の広さ
      
    public bool isActive = true;
    [HideInInspector] public bool isTouching;
    public ButtonDelegate @delegate;
    public int buttonTag;
    public bool playSound = true;
    public string pushAnimationName;
    public string pressOutsideAnimationName;
    public string pressInsideAnimationName;
      
    int fingerId;
    Rect touchField;

    public virtual void Start () {
        fingerId = -1;
        setButtonColor();
        setTouchField();
    }
      
    /// <summary>
    /// Scales the screen rect about its centre by touchRate: a 100x50 rect centred at (200,300)
    /// with touchRate 1.2 becomes 120x60 starting at (140,270).
    /// </summary>
    public virtual void setTouchField() {
        Rect rect = GetComponent<GUITexture>().GetScreenRect();
        Vector2 center = rect.center;
        touchField = new Rect(center.x - rect.width / 2 * touchRate,
                              center.y - rect.height / 2 * touchRate,
                              rect.width * touchRate,
                              rect.height * touchRate);
    }

    public virtual void Update() {
        if (isActive) {
            //クリックしたらボタンを押す
            setTouchField();
              
            if (Input.GetMouseButtonUp(0)) {
                Vector3 pos = Input.mousePosition;

                if (touchField.Contains(new Vector2(pos.x, pos.y))) {
                    if(@delegate) {
                        @delegate.onButtonPress(gameObject);
                        // Sound plays only after a delegate took the press, and only when an
                        // AudioSource exists, playSound is set and the saved sound setting is on.
                        if(GetComponent<AudioSource>() && playSound) {
                            if( SaveLoadController.getSoundSetting() )
                                GetComponent<AudioSource>().Play();
                        }
                    }
                }
            }
        }
    }
      
    public virtual void setButtonColor() {
    }

    public virtual void setButtonActive(bool _isActive) {
        isActive = _isActive;
        if(!isActive) {
            isTouching = false;
            // Deactivating also clears the touch state so the button does not keep a stale pressed
            // look.
            fingerId = -1;
        }
        setButtonColor();
    }

    public virtual void Main() {
    }
}
