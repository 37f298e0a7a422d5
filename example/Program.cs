// The start: it does the engine's part. It loads the scene given on the command line, runs its frames
// and feeds it the actions that follow, printing what happens.
//   dotnet run --project example -- SCENE [ACTION ...]
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main (string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.BuildScene = Scenes.Build;
		Engine.frame = 0;
		Engine.quit = false;
		Engine.Load (int.Parse (args [0]));
		Step (KeyCode.None);
		for (int i = 1; i < args.Length && !Engine.quit; i++)
			Do (args [i]);
	}

	static void Do (string action)
	{
		string[] part = action.Split (':');
		switch (part [0]) {
		case "click":
			if (Where (part [1]) is Vector2 at)
				Step (KeyCode.None, Mouse (EventType.MouseDown, at), Mouse (EventType.MouseUp, at));
			break;
		case "drag":
			if (Where (part [1]) is Vector2 from && Where (part [2]) is Vector2 to)
				Step (KeyCode.None, Mouse (EventType.MouseDown, from), Mouse (EventType.MouseDrag, to), Mouse (EventType.MouseUp, to));
			break;
		case "key":
			Step (Enum.Parse<KeyCode> (part [1]));
			break;
		case "wait":
			for (int n = (int)Math.Round (float.Parse (part [1]) / Time.deltaTime); n > 0 && !Engine.quit; n--)
				Step (KeyCode.None);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("unknown action " + action);
			break;
		}
	}

	// One frame; after a scene loads, its first frame runs too.
	static void Step (KeyCode key, params Event[] mouse)
	{
		if (Engine.Frame (mouse, key))
			Engine.Frame (new Event[0], KeyCode.None);
	}

	static Event Mouse (EventType type, Vector2 at) => new Event { type = type, mousePosition = at };

	// X,Y, or the centre of the first control of the last drawn frame whose text or texture is this name.
	static Vector2? Where (string target)
	{
		string[] xy = target.Split (',');
		if (xy.Length == 2)
			return new Vector2 (float.Parse (xy [0]), float.Parse (xy [1]));
		foreach (var c in GUI.drawn)
			if (c.text.Trim () == target)
				return new Vector2 (c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2);
		Console.WriteLine ("no control " + target);
		return null;
	}

	static void Show ()
	{
		foreach (var c in GUI.drawn)
			Console.WriteLine (c.kind + " " + c.rect.x.ToString ("0.#") + "," + c.rect.y.ToString ("0.#") + "," + c.rect.width.ToString ("0.#") + "," + c.rect.height.ToString ("0.#") + " " + c.text.Replace ("\n", "\\n"));
		foreach (GameObject g in Engine.scene) {
			string line = g.name + " " + Show (g.transform.position) + " facing " + Show (g.transform.rotation * new Vector3 (0, 0, 1));
			Renderer r = g.GetComponent<Renderer> ();
			if (r != null && r.shared != null)
				line += " material " + r.shared.name + " color " + r.shared.color.r.ToString ("0.000") + "," + r.shared.color.g.ToString ("0.000") + "," + r.shared.color.b.ToString ("0.000");
			Animation a = g.GetComponent<Animation> ();
			if (a != null && a.clip != null)
				line += " clip " + a.clip;
			Console.WriteLine (line);
		}
		Console.WriteLine ("skybox " + (RenderSettings.skybox ? RenderSettings.skybox.name : "none"));
	}

	static string Show (Vector3 v) => "(" + Show (v.x) + ", " + Show (v.y) + ", " + Show (v.z) + ")";

	static string Show (float f) => (Math.Round (f, 2) + 0.0).ToString ("0.00");
}
