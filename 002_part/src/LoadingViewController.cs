/*
 * Loads a scene asynchronously when the onAnimeEnd coroutine runs, using sceneName if set and
 * otherwise the build index sceneIdx.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadingViewController : MonoBehaviour
{
    public string sceneName;
    public int sceneIdx;
    public virtual void  Start()
    {

    }

    public virtual void  Update()
    {

    }

    public virtual IEnumerator  onAnimeEnd()
    {
        AsyncOperation async  = null;
        if (!System.String.IsNullOrEmpty(sceneName))
        {
            async = Application.LoadLevelAsync(sceneName);
            // Yielding the AsyncOperation resumes the coroutine only after the load completes.
            yield return async;
        }
        else
        {
            async = Application.LoadLevelAsync(sceneIdx);
            yield return async;
        }
    }
}
