/*
 * Input query base whose queries all return false; subclasses override them to report movement and
 * attack from one input source.
 */
using System;
using UnityEngine;

[Serializable]
public class baseController : MonoBehaviour
{
	public virtual bool isMoveLeft() => false;
	public virtual bool isMoveRight() => false;
	public virtual bool isMoveUp() => false;
	public virtual bool isMoveDown() => false;
	public virtual bool isAttack() => false;
	public virtual void Main() {}
}
