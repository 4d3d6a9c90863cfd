/*
 * Picks a localized image for the GUITexture once at start: any Chinese system language gets
 * CNTexture, Japanese gets JPTexture, and every other language gets defaultTexture.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationController : MonoBehaviour {
    public Texture defaultTexture;
    public Texture CNTexture;
    public Texture JPTexture;

    public virtual void Start () {
        // Checked only in Start, so a language change while running is not picked up.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
                GetComponent<GUITexture>().texture = CNTexture;
        } else if (Application.systemLanguage == SystemLanguage.Japanese) {
                GetComponent<GUITexture>().texture = JPTexture;
        }else{
                GetComponent<GUITexture>().texture = defaultTexture;

        }
    }

    public virtual void Update () {
    }
    
    public virtual void Main () {

    }
}
