/*
 * Makes this object follow nimaoTransform at the offset they had in Start, reapplying that offset
 * every Update.
 */
using System;
using UnityEngine;

[Serializable]
public class ListenerController : MonoBehaviour
{
    public Transform nimaoTransform;

    private Vector3 offset;
    private Transform myTransform;

    public void Start()
    {
        myTransform = transform;
        // The offset is captured once, so each Update overwrites any later moves of this object.
        offset = myTransform.position - nimaoTransform.position;
    }

    public void Update() => myTransform.position = nimaoTransform.position + offset;

    public void Main() { }
}
