/*
 * Sends each entering collider's name to the receiver's setJumpTargetUp, if it has one.
 */
using UnityEngine;

public class TriggerDetectUp : MonoBehaviour {
	
	public GameObject receiver;

	void OnTriggerEnter(Collider other) {
		receiver.SendMessage("setJumpTargetUp", other.collider.name, SendMessageOptions.DontRequireReceiver);
	}
}
