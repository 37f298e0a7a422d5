// The scenes, built in code: they stand in for the engine's scene files. Textures, fonts, sounds and
// skins are blank placeholders named after the field they fill.
using System;
using System.Reflection;
using UnityEngine;

static class Scenes {
	static readonly string[] modules = { "Sequence", "Conditions", "Loops", "Procedures" };

	// 0 is the menu, 1 to 32 the levels, 33 help; returns the scene's name.
	public static string Build (int n)
	{
		if (n == 0) {
			GameStart start = Placeholders (new GameObject ("Center") { tag = "Center" }.AddComponent<GameStart> ());
			start.cube = Prefab ("cube");
			start.cube.AddComponent<StartCube> ();
			new GameObject ("Player") { tag = "Player" }.AddComponent<Animation> ();
			return "Menu";
		}
		if (n == 33) {
			Placeholders (new GameObject ("Help").AddComponent<Help> ());
			return "Help";
		}
		Level ();
		return modules [(n - 1) / 8] + " " + ((n - 1) % 8 + 1);
	}

	// Every level is this one: a ground row along +X with a block on top at x = 6.3 and one to the side
	// at z = 2.1; the player starts on the first block facing +X and must light the blocks at x = 2.1
	// (ground) and x = 6.3 (on top).
	static void Level ()
	{
		Material white = new Material { name = "white" }, light = new Material { name = "Light", color = Color.yellow };
		GameObject[] ground = new GameObject[5];
		for (int i = 0; i < ground.Length; i++)
			ground [i] = Block (new Vector3 (2.1f * i, 0, 0), white);
		GameObject top = Block (new Vector3 (6.3f, 2.1f, 0), white);
		Block (new Vector3 (2.1f, 0, 2.1f), white);

		GameObject boy = new GameObject ("Boy_anim");
		boy.transform.position = new Vector3 (0, 2.1f, 0);
		boy.transform.rotation = Quaternion.Euler (0, 90, 0);
		boy.AddComponent<Animation> ();
		boy.AddComponent<AudioSource> ();
		GameLogic logic = boy.AddComponent<GameLogic> ();
		logic.hintString = "Light the two blocks";
		logic.lightMtl = light;
		logic.lightCubes = new[] { ground [1], top };
		logic.fireWorks = Prefab ("Fireworks");
		logic.fireWorks.tag = "FireWorks";
		logic.fireWorks.transform.position = new Vector3 (4.2f, 10, 0);
		Placeholders (logic);

		Material skybox1 = new Material { name = "skybox1" }, winSkybox = new Material { name = "winSkybox" };
		foreach (string name in new[] { "XFrontDown", "XFrontUp" }) {
			TriggerDetectPlus detect = Trigger (boy, name, new Vector3 (0, name == "XFrontUp" ? 0 : -2.1f, 2.1f)).AddComponent<TriggerDetectPlus> ();
			detect.triggerName = "";
			detect.skybox1 = skybox1;
			detect.winSkybox = winSkybox;
		}
		Trigger (boy, "LightTrigger", new Vector3 (0, -2.1f, 0)).AddComponent<LightTrig> ().lightMtl = light;
		Trigger (boy, "Foot", new Vector3 (0, -2.1f, 0)).AddComponent<changeColor> ();
	}

	static GameObject Block (Vector3 position, Material material)
	{
		GameObject block = new GameObject ("Cube");
		block.transform.position = position;
		block.AddComponent<Renderer> ().material = material;
		block.AddComponent<Collider> ().size = new Vector3 (2, 2, 2);
		return block;
	}

	static GameObject Trigger (GameObject parent, string name, Vector3 localPosition)
	{
		GameObject trigger = new GameObject (name);
		trigger.transform.parent = parent.transform;
		trigger.transform.localPosition = localPosition;
		trigger.AddComponent<Collider> ().isTrigger = true;
		return trigger;
	}

	// A prefab is not in the scene until it is instantiated.
	static GameObject Prefab (string name)
	{
		GameObject prefab = new GameObject (name);
		Engine.scene.Remove (prefab);
		return prefab;
	}

	static T Placeholders<T> (T script)
	{
		foreach (FieldInfo f in typeof(T).GetFields ())
			if (f.GetValue (script) == null && Array.IndexOf (new[] { typeof(Texture2D), typeof(Font), typeof(AudioClip), typeof(GUISkin) }, f.FieldType) >= 0) {
				UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance (f.FieldType);
				asset.name = f.Name;
				f.SetValue (script, asset);
			}
		return script;
	}
}
