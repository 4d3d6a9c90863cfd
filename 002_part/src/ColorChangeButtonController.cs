/*
 * ButtonController whose setButtonColor tints the GUITexture according to its state.
 */
using UnityEngine;

[System.Serializable]
public class ColorChangeButtonController : ButtonController {
    //Touch
    public Color normalColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public Color touchColor = new Color(0.25f, 0.25f, 0.25f, 0.5f);
    public Color inactiveColor = new Color(0.5f, 0.5f, 0.5f, 0.25f);

    /// <summary>
    /// Inactive wins: a disabled button shows inactiveColor even if isTouching is set.
    /// </summary>
    public override void setButtonColor () {
        if(isActive) {
            if(isTouching)
                GetComponent<GUITexture>().color = touchColor;
            else
                GetComponent<GUITexture>().color = normalColor;
        }else{
            GetComponent<GUITexture>().color = inactiveColor;
        }
    }
}
