/*
 * Draws a static instruction screen and slowly spins this object. Each OnGUI pass rewrites the
 * skin's font, sizes and colours before drawing anything. It then lays out a home button, a title
 * box, two framed text panels side by side, and a bottom row of icons with captions.
 */
using UnityEngine;

public class Help : MonoBehaviour {
	public Texture2D frame,playTxt,restartTxt,forwardTxt, homeIcon;
	public Font fnt1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The object turns about its y axis by Time.deltaTime degrees per frame, which adds up to
		// one degree per second whatever the frame rate.
		transform.Rotate(new Vector3(0,Time.deltaTime,0));
	}
	
	void OnGUI(){
		// Styles are set before any control is drawn, so every control below uses them.
		GUI.skin.font = fnt1;
		GUI.skin.label.fontSize = Screen.width/30;
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		GUI.skin.box.fontSize = Screen.width/25;
		GUI.skin.box.fontStyle = FontStyle.Bold;
		GUI.skin.label.fontStyle = FontStyle.Normal;
		GUI.skin.box.stretchHeight = true;
		GUI.skin.box.stretchWidth = true;
		GUI.skin.box.normal.textColor = Color.yellow;
		GUI.skin.label.normal.textColor = Color.yellow;
		// The home button loads build index 0.
		if(GUI.Button(new Rect(Screen.width/100,Screen.height/10,Screen.width/14,Screen.width/14),homeIcon))
			Application.LoadLevel(0);
		GUI.Box(new Rect(Screen.width/2-Screen.width/20,Screen.width/80+Screen.height/10,Screen.width/10,Screen.width/20),"Help");
		// The two frames split the screen into halves, each 9/20 of the width. Each frame starts
		// below a band of height/10 + width/15, and its label is inset by width/40 on both axes.
		GUI.DrawTexture(new Rect(Screen.width/40,Screen.width/15+Screen.height/10,Screen.width*9/20,Screen.height-Screen.width/5),frame);
		GUI.Label(new Rect(Screen.width/20,Screen.width/15+Screen.width/40+Screen.height/10, Screen.width*9/20-Screen.width/25, Screen.height-Screen.width/10-Screen.width/25), "* Finish the 'task' shown at bottom-left corner.\n* Buttons given at the bottom are the 'actions' that can be performed by character.\n* Press on these buttons to form a sequence of actions in 'Instuctions' box.\n* Press 'Play' button to complete the given actions in given order.");
		GUI.DrawTexture(new Rect(Screen.width/2+Screen.width/40,Screen.width/15+Screen.height/10,Screen.width*9/20,Screen.height-Screen.width/5),frame);
		GUI.Label(new Rect(Screen.width/2+Screen.width/20,Screen.width/15+Screen.width/40+Screen.height/10, Screen.width*9/20-Screen.width/25, Screen.height-Screen.width/10-Screen.width/25), "* After completing the task, press on the top-right button for 'next level'.\n* If you want to retry the level, press 'Restart' at bottom-right corner.\n* Start from first level in 'Sequence' module, as it is the base level.\n* Thank you & Enjoy the game.");
		// The bottom row at 9/10 of the height is a static key. Each icon is height/12 square, and
		// its caption starts height/10 to its right.
		GUI.DrawTexture(new Rect(Screen.width/20,Screen.height*9/10,Screen.height/12,Screen.height/12),playTxt);
		GUI.Label(new Rect(Screen.width/20+Screen.height/10,Screen.height*9/10,Screen.height/5,Screen.height/5),"Play");
		GUI.DrawTexture(new Rect(Screen.width/2-Screen.width/8,Screen.height*9/10,Screen.height/12,Screen.height/12),restartTxt);
		GUI.Label(new Rect(Screen.width/2-Screen.width/8+Screen.height/10,Screen.height*9/10,Screen.height/3,Screen.height/5),"Restart");
		GUI.DrawTexture(new Rect(Screen.width*7/10,Screen.height*9/10,Screen.height/12,Screen.height/12),forwardTxt);
		GUI.Label(new Rect(Screen.width*7/10+Screen.height/10,Screen.height*9/10,Screen.height/3,Screen.height/5),"Forward");
		
	}
}
