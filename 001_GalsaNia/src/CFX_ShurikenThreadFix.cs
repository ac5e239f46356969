using UnityEngine;
using System.Collections;

//v1.3
//this script is for an issue that might decrease performance considerably on mobiles because of low frame rate when an emitter is enabled
//This script enables the particle system only after 1 frame
//If you use this script on objects which are enabled at runtime, you might need to add a [RequireComponent (typeof (ParticleSystem))]
//as it is required on Awake()

public class CFX_ShurikenThreadFix : MonoBehaviour {

	ParticleSystem[] systems;
	
	void OnEnable(){
		// Collected again on each enable; inactive children are left out.
		systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach (ParticleSystem system in systems) {
			// Emission is turned off here and turned back on one frame later in WaitFrame.
			system.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator  WaitFrame() {
		// Waits exactly one frame, then restarts each system along with its children.
		yield return null;
		foreach (ParticleSystem system in systems) {
			system.enableEmission = true;
			system.Play(true);
		}
	}
}
