/*
 * Lets the clear-stage movie camera finish the game: endAnimation finds the GameController on the
 * hierarchy root and loads the end scene.
 */
using UnityEngine;

[System.Serializable]
public class MovieCameraController : MonoBehaviour
{
    public MovieCameraController(){}

    public virtual void Start (){}

    public virtual void Update (){}

    public virtual void endAnimation(){
        GameController gameCon = (GameController)transform.root.GetComponent(typeof(GameController));
        gameCon.goToEndScene();
    }
}
