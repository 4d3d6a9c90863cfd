/*
 * Swaps the GUITexture's texture through animeTexture while isActive is set, waiting delay frames
 * between steps and looping only when isRepeat is set.
 */
using UnityEngine;

[System.Serializable]
public class AnimePlayer : MonoBehaviour {
    public int delay;
    public bool isActive;
    public bool isRepeat;
    public Texture[] animeTexture;
    GUITexture myGuiTexture;

    int delayCount;
    int frameNum;
    int frameCount;

    public virtual void Start () {
        myGuiTexture = GetComponent<GUITexture>();
        delayCount = delay;
        frameNum = animeTexture.Length;
        frameCount = 0;
    }
    
    public virtual void Update () {
        if (isActive) {
            if(delayCount == 0){
                // One step happens every delay+1 updates. With three textures and no repeat,
                // frames 1 then 2 are shown and the player stops on 2. An empty array makes this
                // modulo divide by zero.
                frameCount = (frameCount + 1)%frameNum;
                if(frameCount == frameNum - 1 && !isRepeat) {
                    isActive = false;
                }
                myGuiTexture.texture = animeTexture[frameCount];
                delayCount = delay;
            }else{
                delayCount = Mathf.Max(delayCount - 1, 0);
            }
        }
    }
    public virtual void Main() {

    }

}
