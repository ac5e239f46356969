using UnityEngine;
using System.Collections;

/////////////////////////////////////////////
//Use this only on non-looping shuriken prefabs. 
//That is, if Looping in start module is unchecked and Duration is e.g. 5 seconds.

[RequireComponent (typeof(ParticleSystem))]//Requires a particle system on the object
public class CFX_AutoDestructShuriken : MonoBehaviour {

	//OnlyDeactivate sets the gameobject to inactive when the particle system dies.
	//Set to true for pooling.
	public bool OnlyDeactivate;
	
	void OnEnable() {
		// Started on every enable, so pooled objects get checked again after reactivation;
		// deactivating the object stops the coroutine.
		StartCoroutine("CheckIfAlive");
	}

	/// <summary>
	/// Polls every 0.5 s, so the object can outlive its last particle by up to half a second.
	/// IsAlive(true) includes child systems.
	/// </summary>
	IEnumerator CheckIfAlive() {
		
		ParticleSystem ps = GetComponent<ParticleSystem>();
		
		while(ps != null) {
			yield return new WaitForSeconds(0.5f);
			//If there are no alive particles in the system:
			if(!ps.IsAlive(true)) {
				if(OnlyDeactivate) {
					this.gameObject.SetActive(false);
				}else{
					Destroy(this.gameObject);
				}
				
				break;
			}
		}
		
	}
	
}
