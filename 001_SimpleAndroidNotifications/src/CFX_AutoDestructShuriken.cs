/*
 * Polls the particle system every half second and, once it and all its children are no longer
 * alive, either deactivates the object or destroys it, as OnlyDeactivate chooses.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);
            if(!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if(OnlyDeactivate)
					this.gameObject.SetActive(false);
                else
                    GameObject.Destroy(gameObject);
                break;
            }
        }
    }

}
