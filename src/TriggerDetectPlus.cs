using UnityEngine;

public class TriggerDetectPlus : MonoBehaviour {

	public string triggerName;

	public Material skybox1; //Skybox1

	public Material winSkybox;

	void OnTriggerStay(Collider other) {
		// Stores whichever collider reported last; overlapping triggers overwrite each other every
		// physics step.
		triggerName = other.collider.name;
	}

	void OnTriggerExit(Collider other) {
		triggerName = "";
	}

	// Use this for initialization
	void Start () {
		RenderSettings.skybox = skybox1;

	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame and nothing here restores skybox1 once a FireWorks object exists.
		if(GameObject.FindGameObjectWithTag("FireWorks")){
			RenderSettings.skybox = winSkybox;
		}
	
	}

	public string getTrigger(){
		return triggerName;
	}
}
