/*
 * Base for attackable scenery. A hit plays its animation, particles and sound, or, when the
 * inherited shine flag is set, sweeps an _Illum texture highlight.
 */
using UnityEngine;


public class CanBeAttackedObject : BaseObject {
    private bool enableShine;
    private float scrollSpeed = 0.02f;
    private float illumOffsetx;
    private float illumOffsety;
    public Renderer illumRend;
    public int emitNum = 10;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// The offset drops by scrollSpeed per frame on both axes. At 0.02 it passes -1 after about
		// 50 frames, then snaps back to 0,0 and the sweep stops.
		if (enableShine)
		{
			illumOffsetx -= scrollSpeed;
			illumOffsety -= scrollSpeed;
			if(illumOffsetx<-1f)
			{
				illumOffsetx = 0f;
				illumOffsety = 0f;
				enableShine = false;
			}
			illumRend.material.SetTextureOffset ("_Illum", new Vector2 (illumOffsetx, illumOffsety));
		}
	}

	/// <summary>
	/// When FirstRuleBadTree is on, a name containing tree6 shows the guide, and the attack waits
	/// for closeGuide; the flag is not cleared here. If mainUI or its MainGameUI is missing, tree6
	/// gets no attack. finishAction runs right away in every case.
	/// </summary>
	public override void beAttacked(Vector3 attackDirect,System.Action finishAction){
        bool firstBadTree = SaveLoad.Instance.FirstRuleBadTree;
        UnityEngine.Debug.Log("firstBadTree=" + firstBadTree);
        if (firstBadTree)
        {
            if (this.gameObject.name.Contains("tree6"))
            {
                GameObject mainUIObj = GameObject.Find("mainUI");
                if (mainUIObj != null)
                {
                    MainGameUI mainUICon = mainUIObj.GetComponent<MainGameUI>();
                    if (mainUICon != null)
                    {
                        mainUICon.popGuideBoard("FirstRuleBadTree", closeGuide);
                    }
                }
            }
            else
            {
                doAttack();
            }
        }
        else
        {
            doAttack();
        }
        if (finishAction!=null)
		{
			finishAction();
		}
	}

    void closeGuide()
    {
        doAttack();
    }

    void doAttack()
    {
        // The animation plays only when not shining. The shine path uses the texture sweep instead
        // and falls back to this object's Renderer.
        if (this.GetComponent<Animation>() != null && !shine)
        {
            this.GetComponent<Animation>().Play();
        }
        if (this.GetComponent<ParticleEmitter>())
        {
            this.GetComponent<ParticleEmitter>().Emit(emitNum);
        }
        if (this.GetComponent<AudioSource>() && SaveLoad.Instance.SoundSetting)
        {
            this.GetComponent<AudioSource>().Play();
        }

        if (shine)
        {
            if (illumRend == null)
            {
                illumRend = this.GetComponent<Renderer>();
            }
            illumOffsetx = 0f;
            illumOffsety = 0f;
            enableShine = true;
        }
    }
}
