/*
 * After LighttheCube(true) arms it, the first touching collider named "Cube" gets lightMtl once.
 */
using UnityEngine;

public class LightTrig : MonoBehaviour {

	public Material lightMtl;
	bool light;
	void LighttheCube(bool tr){
		light = tr;
	}
	
	void OnTriggerStay(Collider other){
		if(other.name == "Cube" && light){
			other.renderer.material = lightMtl;
			light = false;
		}
	}
}
