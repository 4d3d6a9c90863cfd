/*
 * Base receiver for button events; subclasses override onButtonPress, which ButtonController
 * calls.
 */
using UnityEngine;

[System.Serializable]
public class ButtonDelegate : MonoBehaviour {
    public virtual void onButtonPush(GameObject button) {

    }

    public virtual void onButtonPress(GameObject button) {

    }

    public virtual void Main() {
    }
}
