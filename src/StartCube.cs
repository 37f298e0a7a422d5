/*
 * Each frame this object's rotation is reset, and it then orbits the Center-tagged object's
 * position about the z axis at 3 degrees per second.
 */
using UnityEngine;

public class StartCube : MonoBehaviour {

	private GameObject centerCube; 
	private Vector3 pos1, pos2;
	
	void Start () {
		centerCube = GameObject.FindGameObjectWithTag("Center");
		pos1 = centerCube.transform.position;
		pos2 = new Vector3(pos1.x, pos1.y, pos1.z - 4);
	}
	
	// Update is called once per frame
	void Update () {
		transform.rotation = Quaternion.Euler (0, 0, 0);
		transform.RotateAround (centerCube.transform.position, pos1 - pos2, 3 * Time.deltaTime);
	}
}
