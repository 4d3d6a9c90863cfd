/*
 * Moves a GUI texture from its starting pixel inset toward a target position supplied by the
 * ScoreDisplay object, then credits the item and destroys itself. Start caches both end points.
 * Update first waits starDelay * delayRate frames, then interpolates over totalFrameCount frames.
 * On the frame after arrival it calls getItem, re-enables the game UI buttons and destroys the
 * object.
 */
using UnityEngine;

[System.Serializable]
public class DropItemController : MonoBehaviour
{
    public DropItemType dropItemType;
    public int dropItemType2;
    private GUITexture myGuiTexture;
    public int totalFrameCount = 20;
    private int count;
    private int delayCount;
    /// <summary>
    /// Each unit of starDelay becomes this many frames of waiting, so starDelay 3 with the default
    /// 4 waits 12 frames before moving.
    /// </summary>
    private int delayRate = 4;
    [HideInInspector] 
    public int starDelay;
    private ScoreDisplayController scoreDisplayController;
    private Vector2 from;
    private Vector2 to;

    // Use this for initialization
    public virtual void Start()
    {
        myGuiTexture = GetComponent<GUITexture>();
        scoreDisplayController =
        (ScoreDisplayController)GameObject.Find("ScoreDisplay").GetComponent(typeof(ScoreDisplayController));
        from = new Vector2(myGuiTexture.pixelInset.x, myGuiTexture.pixelInset.y);
        to = scoreDisplayController.getTargetPosition(dropItemType,dropItemType2);
        count = 0;
        delayCount = 0;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (delayCount < starDelay * delayRate)
        {
            delayCount++;
        }
        else
        {
            if (count < totalFrameCount)
            {
                count++;
                // With the default 20 frames, the fraction runs 1/20, 2/20 … 20/20, so the last
                // step lands exactly on the target; the 1f keeps the division from being integer
                // division.
                Vector2 newPosition = Vector2.Lerp(from, to, count * 1f / totalFrameCount);
                myGuiTexture.pixelInset = new Rect(newPosition.x, myGuiTexture.pixelInset.y, myGuiTexture.pixelInset.width,
                                                   myGuiTexture.pixelInset.height);
                myGuiTexture.pixelInset = new Rect(myGuiTexture.pixelInset.x, newPosition.y, myGuiTexture.pixelInset.width,
                                                   myGuiTexture.pixelInset.height);
            }
            else
            {
                // With totalFrameCount at zero or below, this runs as soon as the delay ends,
                // without any movement.
                scoreDisplayController.getItem(dropItemType, dropItemType2);
                scoreDisplayController.gameui.enableAllButton();
                Destroy(gameObject);
            }
        }
    }
}
