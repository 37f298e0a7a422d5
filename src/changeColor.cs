/*
 * When another collider leaves this trigger, its material color flips: white turns random only
 * under a parent named Boy_anim, and any other color turns white.
 */
using UnityEngine;

public class changeColor : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerExit(Collider other) {
		if(other.renderer.material.color == Color.white){
			if(transform.parent.gameObject.name == "Boy_anim"){
				// Integer Range excludes 255, so each channel lies between 1/255 and 254/255.
				other.renderer.material.color = new Color(Random.Range(1, 255) / 255f, Random.Range(1, 255) / 255f, Random.Range(1, 255) / 255f);
			}else{
				other.renderer.material.color = Color.white;
			}
		}else{
			other.renderer.material.color = Color.white;
		}
	}
	
	
}
