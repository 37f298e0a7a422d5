/*
 * Builds the menu scene. On start it places 180 copies of cube in a ring around this object. Each
 * frame it keeps the Player-tagged object animating and quits on Escape. Its immediate-mode GUI
 * has two steps: a module button stores its number in module and plays a pose on the Player, and
 * on later frames that module's panel draws eight buttons that each load a scene by build index.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {
	public GameObject cube;
	// Use this for initialization
	void Start () {
		// 180 cubes give a spacing of 360 / 180 = 2 degrees.
		int num = 180;
		
		Vector3 t = this.transform.position;
		for(int i = 0; i < num; i++){
			// c runs from 0 to 179/180, so no cube lands on top of the first one. For example, i =
			// 45 gives c = 0.25 and r = π/2, so x = 40 and y = 0: that cube sits 40 units to the
			// right of the centre in the XY plane.
			float c = (float)(i*1.0/num);
			float r = c* Mathf.PI * 2;
			
			float x = Mathf.Sin (r)*40.0f;
			float y = Mathf.Cos (r)*40.0f;
			
			Vector3 pos = new Vector3(x,y,0)+t;
			
			GameObject ringCube =  (GameObject)Instantiate(cube, pos, Quaternion.identity);
			// Parenting makes the ring move and rotate with this object.
			ringCube.transform.parent = this.transform;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			
			Application.Quit();
			
		}
		// Whenever the current clip ends, walk1 restarts, so a module pose plays once and then
		// walk1 takes over again.
		if(!GameObject.FindGameObjectWithTag ("Player").GetComponent<Animation>().isPlaying){
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Animation>().Play ("walk1");
		}
	}
	public GUISkin mySkin;
	public Texture2D exitIcon, helpIcon;
	int module;
	void OnGUI (){
		GUI.skin = mySkin;
		// Sizes scale with screen width: a 1280-pixel screen gives 64-point buttons and boxes and
		// 42-point labels.
		mySkin.button.fontSize = Screen.width / 20;
		mySkin.box.fontSize = Screen.width / 20;
		mySkin.label.fontSize = Screen.width / 30;
		if(GUI.Button(new Rect(Screen.width*9/10, Screen.height-Screen.width/10,Screen.width/12, Screen.width/12), helpIcon)){
			
			Application.LoadLevel (33);
			
		}
		if(GUI.Button(new Rect(Screen.width*9/10, Screen.height/10,Screen.width/14,Screen.width/14), exitIcon)){
			
			Application.Quit();
			
		}
		GUI.Label( new Rect(Screen.width/20, Screen.height/6,Screen.width/5,Screen.width/15),"Select Module");
		if(GUI.Button(new Rect(Screen.width/20, Screen.height*2/7,Screen.width/5,Screen.width/15),"Sequence")){
			module = 1;	
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Animation>().Play ("walk2");
		}
		if(GUI.Button(new Rect(Screen.width/20, Screen.height*3/7,Screen.width/5,Screen.width/15),"Conditions")){
			module = 2;	
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Animation>().Play ("step1");
		}
		if(GUI.Button(new Rect(Screen.width/20, Screen.height*4/7,Screen.width/5,Screen.width/15),"Loops")){
			module = 3;
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Animation>().Play ("step4");
		}
		if(GUI.Button(new Rect(Screen.width/20, Screen.height*5/7,Screen.width/5,Screen.width/15),"Procedures")){
			module = 4;
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Animation>().Play ("step2");
		}
		// module starts at 0, so no level panel shows until a module button is pressed. The chosen
		// panel then stays until another module is picked.
		switch(module){
		case 1: GUI.Box(new Rect(Screen.width*2/3, Screen.height/3,Screen.width/4,Screen.width/5),"Sequence");
				for(int j = 0;j<8; j++){
					// The buttons form two rows of four, with j % 4 as the column and j / 4 as the
					// row. For example, j = 5 sits at x = width*2/3 + width/18 + width/100 and y =
					// 0.45*height + width/18.
					if( GUI.Button(new Rect(Screen.width*2/3+((j%4)*Screen.width/18)+Screen.width/100,Screen.height*0.45f+(Screen.width/18)*Mathf.FloorToInt(j/4),Screen.width/18,Screen.width/18)," "+(j+1))){
						Application.LoadLevel (j+1);
					}
				}
				break;
		case 2: GUI.Box(new Rect(Screen.width*2/3, Screen.height/3,Screen.width/4,Screen.width/5),"Conditions");
				for(int j = 0;j<8; j++){
					if( GUI.Button(new Rect(Screen.width*2/3+((j%4)*Screen.width/18)+Screen.width/100,Screen.height*0.45f+(Screen.width/18)*Mathf.FloorToInt(j/4),Screen.width/18,Screen.width/18)," "+(j+1))){
						// Each module is offset by 8: Sequence loads 1–8, Conditions 9–16, Loops
						// 17–24 and Procedures 25–32.
						Application.LoadLevel (j+9);
					}
				}
				break;
		case 3: GUI.Box(new Rect(Screen.width*2/3, Screen.height/3,Screen.width/4,Screen.width/5),"Loops");
				for(int j = 0;j<8; j++){
					if( GUI.Button(new Rect(Screen.width*2/3+((j%4)*Screen.width/18)+Screen.width/100,Screen.height*0.45f+(Screen.width/18)*Mathf.FloorToInt(j/4),Screen.width/18,Screen.width/18)," "+(j+1))){
						Application.LoadLevel (j+17);
					}
				}
				break;
		case 4: GUI.Box(new Rect(Screen.width*2/3, Screen.height/3,Screen.width/4,Screen.width/5),"Procedures");
				for(int j = 0;j<8; j++){
					if( GUI.Button(new Rect(Screen.width*2/3+((j%4)*Screen.width/18)+Screen.width/100,Screen.height*0.45f+(Screen.width/18)*Mathf.FloorToInt(j/4),Screen.width/18,Screen.width/18)," "+(j+1))){
						Application.LoadLevel (j+25);
					}
				}
				break;
					
		}
	}
}
