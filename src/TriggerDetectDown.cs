/*
 * Sends each entering collider's name to the receiver's setJumpTargetDown method, if it has one.
 */
using UnityEngine;

public class TriggerDetectDown : MonoBehaviour {

	public GameObject receiver;
	void OnTriggerEnter(Collider other){
		receiver.SendMessage("setJumpTargetDown",other.collider.name,SendMessageOptions.DontRequireReceiver);
	}

}
