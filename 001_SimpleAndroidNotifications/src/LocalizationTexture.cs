/*
 * Picks this Image's sprite from the system language at start. Japanese gets jpTexture, any of the
 * three Chinese values gets cnTexture, and every other language gets defaultTexture.
 */
using UnityEngine;

public class LocalizationTexture : MonoBehaviour {

	public Sprite defaultTexture;
	public Sprite jpTexture;
	public Sprite cnTexture;

	// Use this for initialization
	void Start () {
		UnityEngine.UI.Image image = this.GetComponent<UnityEngine.UI.Image>();
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			image.sprite = jpTexture;
		} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
			image.sprite = cnTexture;
		} else {
			image.sprite = defaultTexture;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
