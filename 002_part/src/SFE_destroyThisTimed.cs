/*
 * Destroys its game object destroyTime seconds after Start runs, five by default.
 */
using System;
using UnityEngine;

[Serializable]
public class SFE_destroyThisTimed : MonoBehaviour
{
	public float destroyTime = 5;

	public virtual void Start() => Destroy(gameObject, destroyTime);
	public virtual void Update() {}
	public virtual void Main() {}
}
