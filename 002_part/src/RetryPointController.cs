/*
 * A checkpoint marker. Touching an inactive one switches it on, adds a light, plays its animation
 * and sound, and tells the GameController on the root to take a new checkpoint.
 */
using UnityEngine;

[System.Serializable]
public class RetryPointController : baseObject
{
    public bool isActive;
    public GameObject lightPre;
    public GameObject activeObj;
    public GameObject inactiveObj;
    public RetryPointController() {}
    
    public virtual void Start (){
        if(isActive){
            activeObj.active = true;
            inactiveObj.active = false;
            // A point that starts active spawns its light 0.8 units above and jumps the light
            // animation to its end, so it appears already lit.
            GameObject light = (GameObject)Instantiate(lightPre,transform.position + new Vector3(0,0.8f,0), transform.rotation);
            light.transform.parent = transform;
            light.GetComponent<Animation>()["retryLightIn"].normalizedTime = 1.0f;
        }
        else {
            activeObj.active = false;
            inactiveObj.active = true;
        }
    }
    
    public virtual void Update (){
        // isActioning is typed object in baseObject, and Convert.ToBoolean reads null as false.
        // The inactive model stays visible until the activation animation ends.
        if(System.Convert.ToBoolean(isActioning) && ! activeObj.GetComponent<Animation>().isPlaying){
            isActioning = false;
            inactiveObj.active = false;
        }
    }
    
    public override void doTouchedAction(Transform _pushTransform){
        // Only the first touch counts; later touches do nothing.
        if(! isActive){
            isActive = true;
            activeObj.active = true;
            isActioning = true;
            GameObject light = (GameObject)Instantiate(lightPre,transform.position + new Vector3(0,0.8f,0), transform.rotation);
            light.transform.parent = transform;
            activeObj.GetComponent<Animation>().Play();
            if (SaveLoadController.getSoundSetting()){
                GetComponent<AudioSource>().Play();
            }
            GameController gCon = (GameController)transform.root.GetComponent(typeof(GameController));
            gCon.createSavePoint();
        }
    }
}
