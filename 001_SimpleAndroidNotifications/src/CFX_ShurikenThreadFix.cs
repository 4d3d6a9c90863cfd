/*
 * Holds every particle system under the object with emission off for one frame after Awake, then
 * turns emission back on and plays each system with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;
	
	void Awake()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem system in systems)
		{
			system.enableEmission = false;
		}
		
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		// Yielding null resumes this coroutine on the next frame.
		yield return null;
		
		foreach(ParticleSystem system in systems)
		{
			system.enableEmission = true;
			system.Play(true);
		}
	}
}
