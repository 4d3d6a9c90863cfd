/*
 * Wraps Unity's Handheld activity indicator. Awake applies the style, Show starts the native
 * spinner from a coroutine, and Hide stops it.
 */
using UnityEngine;
using System.Collections;

public class ActivityIndicator : MonoBehaviour
{
    [SerializeField] AndroidActivityIndicatorStyle _androidStyle;

    void Awake()
    {
        Handheld.SetActivityIndicatorStyle(_androidStyle);
    }

    public void Show()
    {
        StartCoroutine(StartActivityIndicator());
    }

    IEnumerator StartActivityIndicator()
    {
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0);
    }

    public void Hide()
    {
        Handheld.StopActivityIndicator();
    }
}
