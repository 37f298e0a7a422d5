/*
 * Sends receiver the name of each collider that enters this trigger through setJumpTarget, and an
 * empty string on any exit.
 */
using UnityEngine;

public class TriggerDetect : MonoBehaviour {

	public GameObject receiver;
	void OnTriggerEnter(Collider other){
		receiver.SendMessage("setJumpTarget",other.collider.name,SendMessageOptions.DontRequireReceiver);
	}
	void OnTriggerExit(Collider other){
		receiver.SendMessage("setJumpTarget",string.Empty,SendMessageOptions.DontRequireReceiver);
	}
}
