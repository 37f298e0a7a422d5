/*
 * Plays back a queue of action codes on a grid character. StartMoving loads the head of moveArr
 * into step. Update then runs a small state machine: 0 walks one tile in the current heading, 1
 * and 2 change the heading, 3 lights the last entered collider, and -1 ends the run. A walk pauses
 * Update by clearing movable and hands control to the WaitFor coroutine. When the character
 * arrives, WaitFor compacts the queue and resumes Update with the next action.
 */
using UnityEngine;
using System.Collections;

public class Move : MonoBehaviour {

	public Texture2D moveIcon, turnRightIcon, turnLeftIcon, lightIcon, playIcon;
	public Material lightMtl;
	public GameObject[] lightCubes;
	int total;

	/// <summary>
	/// moveArr holds up to 10 action codes, with -1 marking an empty slot. The action that runs
	/// next is read from index 0.
	/// </summary>
	int[] moveArr, moveArrTmp;
	
	
	
	public int actions = 4;
	private int step = -1;
	int dir;

	bool movable, isReachedTarget;
	Collider Target;
	Vector3 targetPosition         = Vector3.zero;
	Texture2D[] textures = new Texture2D[4];
	int TotalLights, Lighten, success, prevDir;
	Animation animation;
	
	void Start () {
		moveArr = new int[10];
		moveArrTmp = new int[10];
		for(int i = 0; i < moveArr.Length; i++){
			moveArr[i] = -1;
		}
		textures[0] = moveIcon;
		textures[1] = turnRightIcon;
		textures[2] = turnLeftIcon;
		textures[3] = lightIcon;
		TotalLights = lightCubes.Length;
		Lighten = 0;
		success = 0;
		prevDir = 0;
		animation = gameObject.GetComponent<Animation>();
		animation.Play("Idle");
	}
	float x1, y1, z1;
	public Vector3 toPos;
	void OnTriggerEnter(Collider other){
		Target = other;
	}
	void Update () {

		if(movable){
			switch (step) {
			// The run stops here; it reports success when every entry of lightCubes has been lit.
			case -1: if(TotalLights == Lighten){
						Debug.Log ("Successfully Lit");
					}
					movable = false;	
						break;
			case 0: 	Vector3 to = gameObject.transform.position;
					    switch(dir){
							// The heading codes are 0 = +x (yaw 90), 1 = +z (yaw 0), 2 = -z (yaw
							// 180) and 3 = -x (yaw 270). Each walk covers 2.1 units.
							case 0: gameObject.transform.rotation = Quaternion.Euler(0,90,0);
									to.x += 2.1f;
									break;
							case 1: gameObject.transform.rotation = Quaternion.Euler(0,0,0);
									to.z += 2.1f;
									break;
							case 2: gameObject.transform.rotation = Quaternion.Euler(0,180,0);
									to.z -= 2.1f;	
									break;
							case 3:	gameObject.transform.rotation = Quaternion.Euler(0,270,0);
									to.x -= 2.1f;
									break;		
						}
						isReachedTarget = false;
						targetPosition = to;
						step = -1;
					moveArr[0] = -1;
						
						// Update stays idle until WaitFor sets movable again on arrival.
						movable = false;
						StartCoroutine(WaitFor());
					break;
			// Code 1 turns the heading clockwise by 90 degrees of yaw: prevDir 0 (yaw 90) becomes
			// dir 2 (yaw 180). The rotation is only applied by the next walk.
			case 1:	switch(prevDir){
					case 0: dir = 2;
							break;
					case 1:	dir = 0;
							break;
					case 2: dir = 3;
							break;
					case 3:	dir = 1;
							break;
					}
					prevDir = dir;
					// Turns leave movable set, so the next action runs on the following frame.
					moveArr[0] = -1; sortArr();
					step = moveArr[0];
					break;
			// Code 2 turns the other way: prevDir 0 (yaw 90) becomes dir 1 (yaw 0).
			case 2:	switch(prevDir){
					case 0: dir = 1;
							break;
					case 1:	dir = 3;
							break;
					case 2: dir = 0;
							break;
					case 3:	dir = 2;
							break;
					}
					prevDir = dir;
					moveArr[0] = -1; sortArr();
					step = moveArr[0];
					break;		
			// Target is the last collider entered. If nothing has been entered yet, it is null and
			// nothing is lit; a cube that is lit already is not counted again.
			case 3:		if(Target != null && Target.renderer.material.name != "Light (Instance)"){
						Target.renderer.material = lightMtl;
						for(int j = 0; j < TotalLights; j++){
							if(Target.gameObject == lightCubes[j]){
								Lighten++;
								break;
							}
						}
						}
						moveArr[0] = -1;  sortArr();
						step = moveArr[0];				
						break;
			}
		
		}
	}

	void StartMoving(){
		movable = true;
		step = moveArr[0];
	}
	IEnumerator WaitFor() {
		// At 4 units per second a 2.1-unit step takes about 0.53 s. MoveTowards lands exactly on
		// targetPosition once the remaining distance fits in one frame's step.
		while(!isReachedTarget){    
        	animation.Play ("run");
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, targetPosition, 4 * Time.deltaTime);
			if(gameObject.transform.position != targetPosition)
			{
  				isReachedTarget = false;
				yield return null;
			}
			else
			{
   				isReachedTarget = true;
				sortArr();
				step = moveArr[0];
				movable = true;
				animation.Play ("Idle");
				yield break;
			}
		}
    }
	
	/// <summary>
	/// Compacts the queue in place and keeps its order, so {-1, 1, -1, 3, …} becomes {1, 3, -1, …}.
	/// moveArrTmp must be as long as moveArr.
	/// </summary>
	void sortArr(){
		for(int i = 0; i < moveArrTmp.Length; i++){
			moveArrTmp[i] = -1;
		}
		int j = 0;
		for(int i = 0; i < moveArr.Length; i++){
			if(moveArr[i] != -1){
				moveArrTmp[j] = moveArr[i];
				j++;
			}
		}
		for(int i = 0; i < moveArrTmp.Length; i++){
			moveArr[i] = moveArrTmp[i];
		}
	}
}
