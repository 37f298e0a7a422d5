/*
 * Runs a block-programming puzzle in which the player fills an instruction list with numeric codes
 * (0 move, 1 turn right, 2 turn left, 3 jump, 4 light, 5 procedure), either by clicking palette
 * buttons or by dragging icons into a grid. Pressing Play expands loops or procedure calls and
 * starts execution. Update then dispatches moveArr[moveIndex] while movable is true. Turns and
 * lighting advance moveIndex at once. Moves and jumps clear movable, probe the TriggerDetectPlus
 * components on XFrontDown and XFrontUp, and hand a target to WaitFor, which walks there and
 * re-enables movable. Lighting sets step to 4, after which each frame counts lit cubes to detect
 * completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour
{

	public Texture2D moveIcon;
	public Texture2D turnRightIcon;
	public Texture2D turnLeftIcon;
	public Texture2D lightIcon;
	public Texture2D procIcon;
	public Texture2D playIcon;
	public Texture2D resetIcon;
	public Texture2D jumpIcon;
	public Texture2D NextIcon;
	public Texture2D homeIcon;

	public Texture2D hintTxture;
	public string hintString;

	public Material lightMtl;
	public GameObject[] lightCubes;
	public GameObject fireWorks;

	private Texture2D draggableObject;

	/// <summary>
	/// Number of instructions the player has placed; capped at 12 by every code path that appends,
	/// and used as the next free slot in moveArr.
	/// </summary>
	private int total = 0;
	private int pad;
	/// <summary>
	/// Program slots holding instruction codes, where -1 marks an empty slot and also acts as the
	/// end marker, because dispatching -1 matches no case and execution idles.
	/// </summary>
	private int[] moveArr;
	private int[] moveArrTmp;
	private int windowStartX;
	private int windowStartY;
	public int actions = 4;
	/// <summary>
	/// Facing as 0 (+x, yaw 90), 1 (+z, yaw 0), 2 (-z, yaw 180), 3 (-x, yaw 270); prevDir keeps the
	/// value the turn methods read from.
	/// </summary>
	private int dir = 0;
	private Vector3 playerForward;

	/// <summary>
	/// Gate for Update's dispatcher; the move and jump paths clear it while a coroutine runs and
	/// WaitFor sets it again on arrival.
	/// </summary>
	private bool movable = false;
	private bool isReachedTarget = false;
	private bool isJumped = false;
	private bool played = false;

	private Collider Target;
	private string jumpTarget;
	private string jumpCube;

	private int TotalLights;
	private int Lighten;

	private int prevDir = 0;

	/// <summary>
	/// Set to 4 once any light instruction has run; from then on Update recounts lit cubes every
	/// frame.
	/// </summary>
	private int step = -1;

	Animation animation;

	public Vector3 toPos = Vector3.zero;

	private float fireworksTime;
	float x1, y1, z1;

	int moveIndex = 0;

	/// <summary>
	/// Instructions that each code 5 expands into on Procedures levels, limited to four by the drop
	/// handler.
	/// </summary>
	private List<int> procArr = new List<int> ();

	// Use this for initialization
	void Start ()
	{
		// Loop repeat count shown on Loops levels; the button below cycles it 1, 2, 3, 4, 0.
		loopCount = 1;
		pad = Screen.width / 72;
		moveArr = new int[50];
		moveArrTmp = new int[50];
		for (int i = 0; i < moveArr.Length; i++) {
			moveArr [i] = -1;
		}
		// Left edge of the instruction panel; with a width of 1440, pad is 20, this is 1040, and
		// the four w/18 = 80 px columns start at 1060, 1140, 1220 and 1300.
		windowStartX = Screen.width - Screen.width * 5 / 18;
		windowStartY = Screen.height / 4 + Screen.width / 36 + pad;

		// Indices match the instruction codes, so textures[code] draws any program entry.
		textures [0] = moveIcon;
		textures [1] = turnRightIcon;
		textures [2] = turnLeftIcon;
		textures [4] = lightIcon;
		textures [3] = jumpIcon;
		textures [5] = procIcon;

		TotalLights = lightCubes.Length;
		Lighten = 0;

		prevDir = 0;
		moveIndex = 0;

		animation = this.gameObject.GetComponent<Animation> ();
		animation.Play ("Idle");

		triggerCube = GameObject.Find ("LightTrigger");

		// Drag-source hit areas sit over the first five palette buttons; with actions = 4 the
		// integer offsets work out to 4, 3, 2, 1 and 0 icon widths left of centre, so they tile
		// without gaps. The procedure icon has no entry here.
		iconRects [0] = new Rect (Screen.width/2 - actions*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14);
		iconRects [1] = new Rect (Screen.width/2 - actions*3/4*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14);
		iconRects [2] = new Rect (Screen.width/2 - actions/2*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14);
		iconRects [3] = new Rect (Screen.width/2 - actions/4*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14);
		iconRects [4] = new Rect (Screen.width/2, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14);
	}

	void OnTriggerEnter (Collider other)
	{
		Target = other;
	}

	// Update is called once per frame
	void Update ()
	{

		if (Input.GetKeyDown (KeyCode.Escape)) {

			Application.LoadLevel (0);
		}

		// fireworksTime is stamped when the level is won, so a spawned effect is removed seven
		// seconds later.
		if (Time.time - fireworksTime >= 7 && GameObject.FindGameObjectWithTag ("FireWorks") != null) {
			Destroy (GameObject.FindGameObjectWithTag ("FireWorks"));
		}

		// Only code 0 and code 3 clear movable; codes 1, 2 and 4 advance moveIndex synchronously,
		// so the next instruction runs on the following frame.
		if (movable == true) {
			switch (moveArr [moveIndex]) {
			case 0:
				movable = false;
				StartCoroutine (Running ());
				break;

			case 1:
				TurnRight ();
				break;

			case 2:
				TurnLeft ();
				break;

			case 3:
				movable = false;
				Jumping ();
				break;

			case 4:
				LitCube ();
				break;

			// After Play on a Procedures level every 5 has been replaced, so this case does
			// nothing.
			case 5:
				break;
			}
		}

		if (step == 4) {
			Lighten = 0;

			for (int i = 0; i < lightCubes.Length; i++) {
				// Unity appends " (Instance)" to a material name when renderer.material
				// instantiates it, so this counts cubes currently using an instance of the
				// material named Light.
				if (lightCubes [i].renderer.material.name == "Light (Instance)") {
					Lighten += 1;
				}
			}

			// Clearing levelFinished makes the applause, animation and fireworks play once. With
			// no light cubes assigned, both counts are zero from the start.
			if (Lighten == TotalLights && levelFinished == true) {
				Debug.Log ("Successfully lit");
				animation.Play ("step1");
				audio.PlayOneShot (clapsClip);
				Instantiate (fireWorks, fireWorks.transform.position, fireWorks.transform.rotation);
				fireworksTime = Time.time;
				levelFinished = false;


			}
		}
	}

	/// <summary>
	/// Walks one 2.1 unit tile forward only if XFrontDown reports something and XFrontUp reports
	/// nothing. Otherwise it returns without advancing moveIndex or setting movable, so execution
	/// stays stopped at this instruction.
	/// </summary>
	IEnumerator Running ()
	{
		yield return new WaitForSeconds (0.05f);
		g = GameObject.Find ("XFrontDown");
		tDetectPlus = g.GetComponent<TriggerDetectPlus> ();
		jumpCube = tDetectPlus.getTrigger ();

		g = GameObject.Find ("XFrontUp");
		tDetectPlus = g.GetComponent<TriggerDetectPlus> ();
		string jumpCube1 = tDetectPlus.getTrigger ();

		if (jumpCube != string.Empty && jumpCube1 == string.Empty) {
			playerForward = this.gameObject.transform.position;
			// Sets the yaw for the current facing and offsets the target; for example, dir 2 from
			// (0,0,0) targets (0,0,-2.1).
			switch (dir) {
			case 0:
				this.gameObject.transform.rotation = Quaternion.Euler (0, 90, 0);
				playerForward.x += 2.1f; 
				break;

			case 1:
				this.gameObject.transform.rotation = Quaternion.Euler (0, 0, 0);
				playerForward.z += 2.1f; 
				break;

			case 2:
				this.gameObject.transform.rotation = Quaternion.Euler (0, 180, 0);
				playerForward.z -= 2.1f; 
				break;

			case 3:  
				this.gameObject.transform.rotation = Quaternion.Euler (0, 270, 0);
				playerForward.x -= 2.1f; 
				break;
			}

			isReachedTarget = false;
			targetPosition = playerForward;
			StartCoroutine (WaitFor ());
		}
	}

	/// <summary>
	/// Computes the horizontal part of a jump target; WaitForTurn then decides the vertical part
	/// from the detectors.
	/// </summary>
	void Jumping ()
	{
		playerForward = this.gameObject.transform.position;
		switch (dir) {
		case 0: 
			playerForward.x += 2.1f; 
			break;

		case 1:
			playerForward.z += 2.1f; 
			break;

		case 2:
			playerForward.z -= 2.1f; 
			break;

		case 3:  
			playerForward.x -= 2.1f; 
			break;
		}

		StartCoroutine (WaitForTurn ());
	}

	/// <summary>
	/// Clockwise quarter turn seen from above: +x becomes -z, +z becomes +x, -z becomes -x, -x
	/// becomes +z. Only rotation changes, not position.
	/// </summary>
	void TurnRight ()
	{
		animation.Play ("Idle");
		switch (prevDir) {
		case 0:
			dir = 2;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 180, 0);
			break;

		case 1:
			dir = 0;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 90, 0);
			break;

		case 2:
			dir = 3;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 270, 0);
			break;

		case 3:  
			dir = 1;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 0, 0);
			break;
		}
		prevDir = dir;
		moveIndex++;
	}

	/// <summary>
	/// Counter-clockwise counterpart of TurnRight, mapping each facing to the opposite of
	/// TurnRight's result.
	/// </summary>
	void TurnLeft ()
	{
		animation.Play ("Idle");
		switch (prevDir) {
		case 0:
			dir = 1;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 0, 0);
			break;

		case 1:
			dir = 3;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 270, 0);
			break;

		case 2:
			dir = 0;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 90, 0);
			break;

		case 3:  
			dir = 2;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 180, 0);
			break;
		}
		prevDir = dir;
		moveIndex++;
	}

	/// <summary>
	/// Asks the LightTrigger object to light its cube without failing if no receiver exists, plays
	/// the sound, and enables the completion check.
	/// </summary>
	void LitCube ()
	{
		triggerCube.SendMessage ("LighttheCube", true, SendMessageOptions.DontRequireReceiver);
		audio.PlayOneShot (lightClip);
		moveIndex++;
		step = 4;
	}

	/// <summary>
	/// Must run after the program array is final, since it reads the first instruction into step.
	/// </summary>
	void StartMoving ()
	{
		movable = true;
		step = moveArr [moveIndex];
	}

	void CheckLitCubes ()
	{
	}

	void setJumpTarget (string name)
	{
		jumpTarget = name;
	}

	public Rect currentlyDragged;
	bool isDragging = false;
	int tempDragIndex = 0;
	private int loopCount = 0;
	public GameObject g;
	public TriggerDetectPlus tDetectPlus;
	private GameObject triggerCube;

	public GUISkin mySkin;

	public AudioClip lightClip;
	public AudioClip clapsClip;

	Vector3 targetPosition = Vector3.zero;
	/// <summary>
	/// Moves toward targetPosition each frame at 4 units per second until it is reached exactly. On
	/// arrival it advances moveIndex and re-enables the dispatcher. A flat 2.1 unit step takes
	/// about 0.53 s; a diagonal jump of about 2.97 units takes about 0.74 s.
	/// </summary>
	IEnumerator WaitFor ()
	{
		while (isReachedTarget == false) {
			animation.Play ("run");  

			this.gameObject.transform.position = Vector3.MoveTowards (this.gameObject.transform.position, targetPosition, 4 * Time.deltaTime);
			if (this.gameObject.transform.position != targetPosition) {
				isReachedTarget = false;
				yield return null;
			} else {
				isReachedTarget = true;
				moveIndex++;
				movable = true;
				animation.Play ("Idle");
			}
		}
	}

	/// <summary>
	/// Raises the target one tile if the upper detector hits an object named Cube or Collider,
	/// otherwise lowers it if the lower detector reports nothing. If neither applies, no movement
	/// happens and execution moves straight to the next instruction.
	/// </summary>
	IEnumerator WaitForTurn ()
	{
		int jump = 0;
		yield return new WaitForSeconds (0.05f);
		g = GameObject.Find ("XFrontUp");
		tDetectPlus = g.GetComponent<TriggerDetectPlus> ();
		jumpCube = tDetectPlus.getTrigger ();
		if (jumpCube == "Cube" ||
		    jumpCube == "Collider") {
			playerForward.y += 2.1f; 
			jump = 1;
		}
		if (jump != 1) {
			g = GameObject.Find ("XFrontDown");
			tDetectPlus = g.GetComponent<TriggerDetectPlus> ();
			jumpCube = tDetectPlus.getTrigger ();
			if (jumpCube == string.Empty) {
				playerForward.y -= 2.1f; 
				jump = 1;
			}
		}
		if (jump == 1) {
			isReachedTarget = false;
			targetPosition = playerForward;
			StartCoroutine (WaitFor ());
		} else {
			moveIndex++;
			movable = true;
			animation.Play ("Idle");
		}
	}

	/// <summary>
	/// Compacts moveArr by dropping -1 gaps while keeping order; [0,-1,2,-1,…] becomes [0,2,-1,…].
	/// It copies moveArrTmp.Length entries back into moveArr.
	/// </summary>
	void sortArr ()
	{
		int i, x;
		for (i=0; i<moveArrTmp.Length; i++) {
			moveArrTmp [i] = -1;
		}
		x = 0;
		for (i=0; i<moveArr.Length; i++) {
			if (moveArr [i] != -1) {
				moveArrTmp [x] = moveArr [i];
				x++;
			}
		}
		for (i=0; i<moveArrTmp.Length; i++) {
			moveArr [i] = moveArrTmp [i];
		}
	}

	Rect[] iconRects = new Rect[5];
	Texture2D[] textures = new Texture2D[6];

	/// <summary>
	/// True until the level's completion has been celebrated once.
	/// </summary>
	bool levelFinished = true;

	void OnGUI ()
	{
		GUI.skin = mySkin;
		mySkin.box.fontSize = Screen.width / 25;
		mySkin.label.fontSize = Screen.width / 30;
		mySkin.button.fontSize = Screen.width / 15;


		// A press inside a palette hit area selects that icon and code for dragging; dragging only
		// starts on a later MouseDrag event.
		if (Event.current.type == EventType.MouseDown) {
			for (int i=0; i<iconRects.Length; i++) {
				Rect rect = iconRects [i];
				if (rect.Contains (Event.current.mousePosition)) {
					currentlyDragged = rect;
					draggableObject = textures [i];
					tempDragIndex = i;
					break;
				}
			}
			isDragging = false;
		} else if (Event.current.type == EventType.MouseDrag) {
			if (draggableObject) {
				isDragging = true;
				currentlyDragged = new Rect (Event.current.mousePosition.x, Event.current.mousePosition.y, Screen.width / 14, Screen.width / 14);
			
			}
		} else if (Event.current.type == EventType.MouseUp && isDragging) {
			// A drop anywhere inside the 4-column grid appends the dragged code at moveArr[total]
			// rather than at the cell under the cursor. Cells do not overlap, so one drop adds at
			// most one entry.
			for (int i = 0; i < moveArr.Length; i++) {
	
				if (Application.loadedLevelName.Contains ("Procedures")) {
					if (procArr.Count < 4) {
						Rect procRect = new Rect (windowStartX + i % 4 * Screen.width / 18 + pad, Screen.height / 4 + Screen.width / 4 + Screen.width / 18 * Mathf.FloorToInt (i / 4), Screen.width / 18, Screen.width / 18);
						if (procRect.Contains (Event.current.mousePosition)) {
							procArr.Add (tempDragIndex);
						}
					}
				} else {
					Rect moveRect = new Rect (windowStartX + i % 4 * Screen.width / 18 + pad, windowStartY + Screen.width / 18 * Mathf.FloorToInt (i / 4), Screen.width / 18, Screen.width / 18);
					if (moveRect.Contains (Event.current.mousePosition) && played == false && total < 12) {
						moveArr [total] = tempDragIndex;
						total++;
					}
				}
			}
			isDragging = false;
			draggableObject = null;
		}

		// Palette buttons append codes while editing is allowed and fewer than 12 instructions
		// exist.
		if (played == false) {
			if (total<12) {
				if (GUI.Button (new Rect (Screen.width / 2 - actions*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14), moveIcon)) {
					moveArr [total] = 0;
					total++;
				}
	
				if (GUI.Button (new Rect (Screen.width / 2 - actions*3/4*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14), turnRightIcon)) {
					moveArr [total] = 1;
					total++;
				}
	
				if (GUI.Button (new Rect (Screen.width / 2 - actions/2*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14), turnLeftIcon)) {
					moveArr [total] = 2;
					total++;
				}
	
				if (GUI.Button (new Rect (Screen.width / 2 - actions/4*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14), jumpIcon)) {
					moveArr [total] = 3;
					total++;
				}

				if (GUI.Button (new Rect (Screen.width / 2, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14), lightIcon)) {
					moveArr [total] = 4;
					total++;
				}

				if (Application.loadedLevelName.Contains ("Procedures")) {
					if (GUI.Button (new Rect (Screen.width / 2 + actions/4*Screen.width/14, Screen.height - Screen.width/12, Screen.width/14, Screen.width/14), procIcon)) {
						moveArr [total] = 5;
						total++;
					}
				}
			}

			// Play appears only when the first slot holds an instruction, because moveIndex is
			// still 0 before execution.
			if (moveArr [moveIndex] != -1 && GUI.Button (new Rect (Screen.width - Screen.width / 12, Screen.height - Screen.width / 12, Screen.width / 14, Screen.width / 14), playIcon)) {
				if (Application.loadedLevelName.Contains ("Loops")) {
					// Repeats the first total entries loopCount times and adds a -1 terminator;
					// [0,1,0] with loopCount 2 becomes [0,1,0,0,1,0,-1], and loopCount 0 yields
					// just [-1].
					int[] combined = new int[loopCount * total + 1];
					int[] forLoop = new int[total];

					for (int i = 0; i < total; i++) {
						forLoop [i] = moveArr [i];
					}

					for (int i = 0; i < loopCount; i++) {
						forLoop.CopyTo (combined, i * total);
					}

					combined [loopCount * total] = -1;

					moveArr = combined;
				}

				if (Application.loadedLevelName.Contains ("Procedures")) {
					// Replaces each 5 with the procedure's contents; [0,5,4,-1,…] with procArr
					// [1,0] becomes [0,1,0,4,-1,…].
					List<int> finalArr = new List<int> (moveArr);
					for (int i = 0; i < finalArr.Count; i++) {
						if (finalArr [i] == 5) {
							finalArr.RemoveAt (i);
							finalArr.InsertRange (i, procArr);
							// Skips past the inserted entries; with an empty procedure this is -1,
							// so the element that shifted into i is examined next.
							i += procArr.Count - 1;
						}
					}
					moveArr = finalArr.ToArray ();

				}


				StartMoving ();
				played = true;
			}
		} else {
			// After Play, the same corner holds a reset button that reloads the current scene.
			if (GUI.Button (new Rect (Screen.width - Screen.width / 12, Screen.height - Screen.width / 12, Screen.width / 14, Screen.width / 14), resetIcon)) {
				Application.LoadLevel (Application.loadedLevel);
			}
		}


		// Once every cube is lit, this clears movable each frame, halting the program, and offers
		// Next.
		if (Lighten == TotalLights) {
			movable = false;
			if (GUI.Button (new Rect (Screen.width - Screen.width / 12, Screen.height / 10, Screen.width / 14, Screen.width / 14), NextIcon)) {
				// Scene indices up to 31 advance by one; any later scene returns to scene 0.
				if (Application.loadedLevel < 32) {
					Application.LoadLevel (Application.loadedLevel + 1);
				} else {
					Application.LoadLevel (0);
				}
			}
		}

		GUI.Label (new Rect (windowStartX + Screen.width / 30, Screen.height / 4 - Screen.width / 20, Screen.width/5, Screen.width/12), Application.loadedLevelName);

		if (Lighten != TotalLights) {
			GUI.Label (new Rect (Screen.width / 50, Screen.height * 4/5, Screen.width / 6, Screen.width / 9), hintString);
			GUI.DrawTexture (new Rect (Screen.width / 100, Screen.height * 4 / 5, Screen.width / 5, Screen.width / 8), hintTxture);
		}

		GUI.Box (new Rect (windowStartX, Screen.height / 4, Screen.width / 4, Screen.width / 4), "Instructions");

		if (Application.loadedLevelName.Contains ("Procedures")) {

			GUI.Label (new Rect (windowStartX - Screen.width / 16, Screen.height / 4 + Screen.width / 4, Screen.width / 15, Screen.width / 15), procIcon);
			GUI.Box (new Rect (windowStartX, Screen.height / 4 + Screen.width / 4, Screen.width / 4, Screen.width / 12), string.Empty);

			// Clicking a procedure entry removes it; the loop breaks because the list has just
			// shrunk.
			for (int i = 0; i < procArr.Count; i++) {
				Texture2D appIcon = textures [procArr [i]];

				if (GUI.Button (new Rect (windowStartX + i % 4 * Screen.width / 18 + pad, Screen.height / 4 + Screen.width / 4 + pad, Screen.width / 18, Screen.width / 18), appIcon)) {
					procArr.RemoveAt (i);
					break;
				}	
			}
		}

		// At most 12 program entries are drawn, even after loop or procedure expansion lengthens
		// moveArr.
		int shown = 0;

		if (moveArr.Length > 12) {
			shown = 12;
		} else {
			shown = moveArr.Length;
		}

		for (int i = 0; i < shown; i++) {
			if (moveArr [i] != -1) {
				Texture2D appIcon = textures [moveArr [i]];
			
				// Before Play, clicking an entry deletes it and compacts the array; breaking
				// avoids drawing from the changed array.
				if (GUI.Button (new Rect (windowStartX + i % 4 * Screen.width / 18 + pad, windowStartY + Screen.width / 18 * Mathf.FloorToInt (i / 4), Screen.width / 18, Screen.width / 18), appIcon) && played == false) {
					moveArr [i] = -1;
					total = total - 1;
					sortArr ();
					break;
				}	
			}
		}
		if (Application.loadedLevelName.Contains ("Loops")) {
			GUI.Label (new Rect (windowStartX, Screen.height / 4 + Screen.width / 4, Screen.width / 15, Screen.width / 15), "X");
			if (GUI.Button (new Rect (windowStartX + Screen.width / 15, Screen.height / 4 + Screen.width / 4, Screen.width / 14, Screen.width / 14), string.Empty + loopCount)) {
				loopCount += 1;
				if (loopCount > 4) {
					loopCount = 0;
				}
			}
		}


		// Draws the dragged icon under the cursor; the click result is ignored.
		if (isDragging && GUI.Button (currentlyDragged, draggableObject)) {

		}

		if (GUI.Button (new Rect (Screen.width / 100, Screen.height / 10, Screen.width / 14, Screen.width / 14), homeIcon)) {
			Application.LoadLevel (0); 
		}
	}

}
