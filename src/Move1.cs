/*
 * Plays back the same action queue as Move and adds a jump (code 4). It relies on two kinds of
 * outside input. The setJumpTarget message stores a collider name in jumpTarget, and walks, turns
 * and jumps branch on whether that name is empty. The jump also asks the TriggerDetectPlus
 * components on the objects named XFrontDown and XFrontUp. Walks run in WaitFor and jumps in
 * WaitForJump; both pause Update while they run, and on arrival each compacts the queue and
 * resumes Update with the next action.
 */
using UnityEngine;
using System.Collections;

public class Move1 : MonoBehaviour {
	public Texture2D moveIcon, turnRightIcon, turnLeftIcon, lightIcon, playIcon,jumpIcon;
	public Material lightMtl;
	public GameObject[] lightCubes;
	int total;
	int pad;
	
	int[] moveArr, moveArrTmp;
	
	int windowStartX, windowStartY;
	
	public int actions = 4;
	private int step = -1;
	int dir;

	bool movable, isReachedTarget,isJumped;
	Collider Target;
	string jumpTarget,jumpCube;

	Vector3 targetPosition         = Vector3.zero;
	Texture2D[] textures = new Texture2D[5];
	int TotalLights, Lighten, success, prevDir;
	Animation animation;
	
	void Start () {
		pad = 10;
		moveArr = new int[10];
		moveArrTmp = new int[10];
		for(int i = 0; i < moveArr.Length; i++){
			moveArr[i] = -1;
		}
		
		
		
		// For example, a 1280x720 screen gives windowStartX = 1080 and windowStartY = 240 + 20 +
		// 10 = 270.
		windowStartX = Screen.width - 200;
		windowStartY = (Screen.height / 3) + 20 + pad;
		textures[0] = moveIcon;
		textures[1] = turnRightIcon;
		textures[2] = turnLeftIcon;
		textures[3] = lightIcon;
		// The jump slot is filled only when actions is 5; otherwise textures[4] stays null.
		if(actions == 5){
			textures[4] = jumpIcon;
		}
		
		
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

		// Target is the last collider entered; case 3 recolours it.
		Target = other;

	}
	public GameObject g;

	public TriggerDetectPlus tDetectPlus;
	void Update () {

		if(movable){
			switch (step) {
			// movable is cleared here only once every light cube is lit. Until then, Update
			// returns to this case every frame.
			case -1: if(TotalLights == Lighten){
							movable = false;
						}
						break;
			case 0: 	Vector3 to = gameObject.transform.position;

						// The character walks only when jumpTarget is not empty. Before any report
						// arrives it is null, which also counts as not empty.
						if(jumpTarget != string.Empty){
					    switch(dir){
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
						step = -1;
						moveArr[0] = -1;
						isReachedTarget = false;
						targetPosition = to;
						StartCoroutine(WaitFor());
						movable = false;
						} else {
							switch(dir){
							case 0: gameObject.transform.rotation = Quaternion.Euler(0,90,0);
									break;
							case 1: gameObject.transform.rotation = Quaternion.Euler(0,0,0);
									break;
							case 2: gameObject.transform.rotation = Quaternion.Euler(0,180,0);
									break;
							case 3:	gameObject.transform.rotation = Quaternion.Euler(0,270,0);
									break;		
							}
							step = moveArr[0];
						}
						break;
			case 2:	dir = 1;switch(prevDir){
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
				moveArr[0] = -1; 
				sortArr();
				step = moveArr[0];
					// Only case 0 writes the rotation, so routing there applies the new heading at
					// once.
					if(jumpTarget == string.Empty){
						step = 0;
					}
					if(jumpTarget != string.Empty){
						// Before a jump or at the end of the queue, jumpTarget is cleared, so case
						// 0 only turns the character instead of walking.
						if(moveArr[0] == -1 || moveArr[0] == 4){
							jumpTarget = string.Empty;
							step = 0;
						}
					}
					break;
			case 1:	dir = 2;
				switch(prevDir){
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
					moveArr[0] = -1; 
					sortArr();
					step = moveArr[0];
					if(jumpTarget == string.Empty){
						step = 0;
					}
					if(jumpTarget != string.Empty){
						if(moveArr[0] == -1 || moveArr[0] == 4){
							jumpTarget = string.Empty;
							step = 0;
						}
					}
					break;		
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
			case 4:
					// With step set to -1 first, a jump whose conditions both fail moves on to
					// case -1 on the next frame.
					step = -1;
					moveArr[0] = -1;
					Vector3 to2 = gameObject.transform.position;
					g = GameObject.Find ("XFrontDown");
					tDetectPlus = g.GetComponent<TriggerDetectPlus>(); 
					jumpCube = tDetectPlus.getTrigger();
					Debug.Log ("Jump Cube1: "+jumpCube);
					Debug.Log ("Jump Target1: "+jumpTarget);
					// An empty answer from the XFrontDown sensor means a drop: one tile forward
					// and 2.1 units down.
					if(jumpCube == string.Empty){
						switch(dir){
							case 0:	to2.x += 2.1f;
									break;
							case 1:	to2.z += 2.1f;
									break;
							case 2:	to2.z -= 2.1f;
									break;
							case 3:	to2.x -= 2.1f;
									break;
						}
						to2.y -= 2.1f;
						targetPosition = to2;
						movable = false;	
						isJumped = false;
						StartCoroutine(WaitForJump ());
						
						
						} else {
							g = GameObject.Find ("XFrontUp");
							tDetectPlus = g.GetComponent<TriggerDetectPlus>(); 
							jumpCube = tDetectPlus.getTrigger();
							Debug.Log ("Jump Cube2: "+jumpCube);
							Debug.Log ("Jump Target2: "+jumpTarget);
							// The climb, one tile forward and 2.1 units up, happens only when the
							// XFrontUp sensor reports "Cube".
							if(jumpCube == "Cube"){
								switch(dir){
									case 0:	to2.x += 2.1f;
											break;
									case 1:	to2.z += 2.1f;
											break;
									case 2:	to2.z -= 2.1f;
											break;
									case 3:	to2.x -= 2.1f;
											break;
								}
									to2.y += 2.1f;
								targetPosition = to2;
								movable = false;	
								isJumped = false;
								StartCoroutine(WaitForJump ());
							}
					}
					break;
			}
			
		}
		
		
	}

	void StartMoving(){
		movable = true;
		step = moveArr[0];

	}
	
	/// <summary>
	/// TriggerDetect sends this message with the name of an entering collider, or an empty string
	/// on exit.
	/// </summary>
	void setJumpTarget(string name){
		jumpTarget = name;
	}

	IEnumerator WaitFor() {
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
	/// Works like WaitFor but moves at 5 units per second and uses isJumped. A diagonal jump of
	/// about 2.97 units takes roughly 0.59 s.
	/// </summary>
	IEnumerator WaitForJump() {
		while(!isJumped){    
        	animation.Play ("run");
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, targetPosition, 5 * Time.deltaTime);
			if(gameObject.transform.position != targetPosition)
			{
  				isJumped = false;
				yield return null;
			}
			else
			{

   				isJumped = true;
				sortArr();
				step = moveArr[0];
				movable = true;
				animation.Play ("Idle");
				yield break;
			}
		}
    }
	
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
