/*
 * Once the first frame has finished, renders the main camera into a 1920x1080 texture and shows it
 * as this Image's sprite. It then plays the gray-screen animation, or calls finishAction at once
 * when there is no Animator. The texture is destroyed along with the object, and
 * finishDismissGrayScreen destroys the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GrayScreenCtrl : MonoBehaviour {

    private Image screenImg;
    private Texture2D screenShot;

    [HideInInspector]
    public System.Action finishAction;

	// Use this for initialization
	void Start () {
        screenImg = this.gameObject.GetComponent<Image>();

        StartCoroutine("screenShotCoroutine");
	}

    private IEnumerator screenShotCoroutine()
    {
        yield return new WaitForEndOfFrame();
        
        screenShot = new Texture2D(1920, 1080, TextureFormat.RGB24, false);
        RenderTexture rt = new RenderTexture(screenShot.width, screenShot.height, 24);
        Camera mainCamera = Camera.main;

        // The camera renders once into rt and then gets its previous target back, so its normal
        // rendering is unchanged.
        RenderTexture prev = mainCamera.targetTexture;
        mainCamera.targetTexture = rt;
        mainCamera.Render();
        mainCamera.targetTexture = prev;
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, screenShot.width, screenShot.height), 0, 0);
        screenShot.Apply();
        // ReadPixels reads from RenderTexture.active, so rt stays active during the read and is
        // released before it is destroyed.
        RenderTexture.active = null;
        Destroy(rt);

        Sprite sp = Sprite.Create(screenShot,
                    new Rect(0.0f, 0.0f, screenShot.width, screenShot.height),
                    new Vector2(0.0f, 0.0f),
                    100);
        this.screenImg.sprite = sp;

        showGrayScreen();
		yield return null;
    }
    
    public void showGrayScreen()
    {
        Animator anim = this.gameObject.GetComponent<Animator>();
        if (anim != null)
        {
            anim.Play("GrayScreenAni");
        }
        else
        {
            this.finishShowGrayScreen();
        }
    }

    private void finishShowGrayScreen()
    {

        if (finishAction != null)
        {
            finishAction();
        }
    }

    private void finishDismissGrayScreen()
    {
        Destroy(this.gameObject);
    }

    // The captured screen lives as long as the gray screen that shows it.
    void OnDestroy()
    {
        Destroy(screenShot);
    }
}
