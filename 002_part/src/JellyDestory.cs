/*
 * Fades out a jelly and its direct children, then removes it. After waiting delay frames, every
 * frame it lowers the alpha of the "_TintColor" on each renderer's first material by alphaSpeed.
 * It destroys the whole object once any of those alphas would fall below zero. At start it also
 * plays its own sound once, if sound is enabled.
 */
using UnityEngine;

[System.Serializable]
public class JellyDestory : MonoBehaviour
{
    /// <summary>
    /// Counted in Update calls, not seconds: a value of 30 means 30 frames pass before fading
    /// begins.
    /// </summary>
    public int delay;
    public float alphaSpeed;
    public GameObject myGameObject;
    public Transform myTransform;

    public virtual void Start(){
        myGameObject = gameObject;
        myTransform = transform;
        if(GetComponent<AudioSource>()) {
            if (SaveLoadController.getSoundSetting())
                GetComponent<AudioSource>().Play();
        }
    }
	
    public virtual void Update(){
        if(delay>0){
            delay--;
        }
        else{
            //自分
            changeMainPartColor();

            changeSubPartsColor();
        }
    }
	
    /// <summary>
    /// Example: starting at alpha 1.0 with alphaSpeed 0.1, the colour is written about ten times.
    /// On the frame the alpha would go negative, the object is destroyed instead.
    /// </summary>
    public virtual void changeMainPartColor(){
        if(myGameObject.GetComponent<Renderer>()){
            Material[] materials = myGameObject.GetComponent<Renderer>().materials;
            Color color = materials[0].GetColor("_TintColor");
            color.a -= alphaSpeed;
            if(color.a>=0){
                materials[0].SetColor("_TintColor" ,color);
                myGameObject.GetComponent<Renderer>().materials = materials;
                //元々のmaterialを上書きする必要がある。これをしないことで、直る場合もある
            }
            else{
                Destroy(myGameObject);
            }
        }
    }
	
    public virtual void changeSubPartsColor(){
        // Enumerating a Transform visits only direct children, so grandchildren keep their colour.
        foreach (Transform subParts in myTransform) {
            GameObject subGameObject = subParts.gameObject;
            if(subGameObject.GetComponent<Renderer>()){
                Material[] materials = subGameObject.GetComponent<Renderer>().materials;
                
                Color color = materials[0].GetColor("_TintColor");
                color.a -= alphaSpeed;
                if(color.a>=0){
                    materials[0].SetColor("_TintColor" ,color);
                    subGameObject.GetComponent<Renderer>().materials = materials;
                    //元々のmaterialを上書きする必要がある。これをしないことで、直る場合もある
                }
                else{
                    Destroy(myGameObject); //試しに親だけを消してみる
                }
            }
        }
    }
}
