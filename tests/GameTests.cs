/*
 * Runs the whole program through Program.Main with the console captured, then checks the printed
 * text: scene loads, sounds, drawn controls and the object lines of each show. Start builds the
 * argument lists, and each command is a click on the drawn control named after it plus "Icon".
 * Several tests split the output on "\nskybox ", the line that closes a show. Each part after the
 * first then opens with the skybox name of the show before it and holds the next show.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The engine's state is static, so the tests run one at a time through the start, as a user would.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public static class Start {
	/// <summary>
	/// Console.SetOut keeps the new writer for the rest of the process, so each call returns only
	/// what its own run prints. Main returns when the actions run out or once Quit has been called.
	/// </summary>
	public static string Run (params string[] args)
	{
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		Program.Main (args);
		return output.ToString ();
	}

	/// <summary>
	/// For example, "move" becomes "click:moveIcon", which Program.Where resolves to the centre of
	/// the first drawn control with that text.
	/// </summary>
	public static string[] Commands (params string[] commands) => commands.Select (c => "click:" + c + "Icon").ToArray ();

	// Runs commands in level scene n, then Play, and shows the scene once the program is done.
	public static string RunProgram (int scene, params string[] commands) =>
		Run (new[] { scene.ToString () }.Concat (Commands (commands)).Concat (new[] { "click:playIcon", "wait:6", "show" }).ToArray ());
}

public class MenuAndHelpTests {
	[Fact]
	public void RingOfCubesOrbitsTheCentre ()
	{
		// Splitting gives three parts, and only the first two end in a show's object lines, hence
		// Take (2).
		string[] shows = Start.Run ("0", "show", "wait:10", "show").Split ("\nskybox ");
		foreach (string show in shows.Take (2)) {
			// z stays a string so that it can be compared with the exact printed "0.00".
			var cubes = Regex.Matches (show, @"cube\(Clone\) \((\S+), (\S+), (\S+)\)").Select (m => (x: double.Parse (m.Groups [1].Value), y: double.Parse (m.Groups [2].Value), z: m.Groups [3].Value)).ToList ();
			Assert.Equal (180, cubes.Count);
			// Every clone lies on a circle of radius 40 about the origin in the XY plane, allowing
			// for the two-decimal rounding of Show.
			Assert.All (cubes, c => Assert.InRange (Math.Sqrt (c.x * c.x + c.y * c.y), 39.98, 40.02));
			Assert.All (cubes, c => Assert.Equal ("0.00", c.z));
		}
		// The first cube starts at (0, 40) and turns 3 degrees a second anticlockwise about +Z.
		Match first = Regex.Match (shows [1], @"cube\(Clone\) \((\S+), (\S+),");
		// Atan2 (-x, y) measures the angle from +Y towards -X. wait:10 runs Math.Round (10 / 0.02)
		// = 500 frames after the one run at load, so 3 degrees a second gives about 30, give or
		// take a frame's 0.06.
		double angle = Math.Atan2 (-double.Parse (first.Groups [1].Value), double.Parse (first.Groups [2].Value)) * 180 / Math.PI;
		Assert.InRange (angle, 29.9, 30.2);
	}

	[Theory]
	[InlineData ("Sequence", "walk2", 3)]
	[InlineData ("Conditions", "step1", 11)]
	[InlineData ("Loops", "step4", 19)]
	[InlineData ("Procedures", "step2", 27)]
	public void ModuleButtonShowsItsLevels (string module, string clip, int scene)
	{
		// click:3 reaches the level button whose text is " 3", because Where trims the text. Build
		// names scene n after modules [(n - 1) / 8], so Loops 3 is scene 19: 18 / 8 = 2 and 18 % 8
		// + 1 = 3.
		string output = Start.Run ("0", "click:" + module, "show", "wait:1.5", "show", "click:3");
		string[] shows = output.Split ("\nskybox ");
		Assert.Contains ("Player (0.00, 0.00, 0.00) facing (0.00, 0.00, 1.00) clip " + clip, shows [0]);
		Assert.Contains ("Box 853,240,320,256 " + module, shows [0]);
		// Eight 71 by 71 level buttons, each text a space and then a digit.
		Assert.Equal (8, Regex.Matches (shows [0], @"Button \S+,\S+,71,71  \d").Count);
		Assert.Contains ("clip walk1", shows [1]);
		// The load message must be the last thing printed, so nothing runs after the level is
		// entered.
		Assert.EndsWith ("scene " + scene + " " + module + " 3\n", output);
	}

	[Fact]
	public void HelpButtonLoadsHelpAndExitOrEscapeQuits ()
	{
		Assert.Contains ("scene 33 Help", Start.Run ("0", "click:helpIcon"));
		// Main stops once Quit is called, so the trailing click:helpIcon never runs and "quit"
		// stays the last line.
		Assert.EndsWith ("quit\n", Start.Run ("0", "click:exitIcon", "click:helpIcon"));
		Assert.EndsWith ("quit\n", Start.Run ("0", "key:Escape", "click:helpIcon"));
	}

	[Fact]
	public void HelpScreenDrawsItsPanelsTurnsAndGoesHome ()
	{
		string output = Start.Run ("33", "wait:10", "show", "click:homeIcon");
		Assert.Contains ("Box 576,88,128,64 Help", output);
		// Two panels, each a DrawTexture named frame followed at once by a Label whose text starts
		// with "* ".
		Assert.Equal (2, Regex.Matches (output, @"DrawTexture \S+ frame\nLabel \S+ \* ").Count);
		foreach (string legend in new[] { "play", "restart", "forward" })
			Assert.Matches (@"DrawTexture \S+ " + legend + @"Txt\nLabel \S+ " + char.ToUpper (legend [0]) + legend.Substring (1), output);
		// After about ten seconds the object faces +Z turned roughly 10 degrees about +Y: sin 10°
		// ≈ 0.17 and cos 10° ≈ 0.98.
		Assert.Contains ("Help (0.00, 0.00, 0.00) facing (0.17, 0.00, 0.98)", output);
		Assert.EndsWith ("scene 0 Menu\n", output);
	}
}

public class LevelTests {
	[Fact]
	public void PaletteAndDragLineUpCommandsAndAClickRemovesOne ()
	{
		string[] args = new[] { "1" }.Concat (Start.Commands ("move", "turnRight", "turnLeft", "jump", "light"))
			.Concat (new[] { "drag:moveIcon:977,267", "click:1048,267", "show" }).ToArray ();
		string grid = string.Join ("\n", Regex.Matches (Start.Run (args), @"Button \S+,\S+,71,71 (\w+)").Select (m => m.Groups [1].Value));
		// The drop adds a move after the last command, and the click on the second cell removes
		// turnRight, giving this order.
		Assert.Equal ("moveIcon\nturnLeftIcon\njumpIcon\nlightIcon\nmoveIcon", grid);

		string full = Start.Run (new[] { "1" }.Concat (Enumerable.Repeat ("click:moveIcon", 12)).Append ("show").ToArray ());
		Assert.Equal (12, Regex.Matches (full, @"Button \S+,\S+,71,71 moveIcon").Count);
		// With twelve commands in the grid, the palette's 91 by 91 move button is no longer drawn.
		Assert.DoesNotContain ("91,91 moveIcon", full);

		// A thirteenth command dragged from the palette's place is not taken.
		string[] lights = Enumerable.Repeat ("click:lightIcon", 12).ToArray ();
		// Twelve lights move nothing, so the player stays at its start only if the dragged move
		// was refused.
		Assert.Contains ("Boy_anim (0.00, 2.10, 0.00)", Start.Run (new[] { "1" }.Concat (lights).Concat (new[] { "drag:321,659:1119,267", "click:playIcon", "wait:6", "show" }).ToArray ()));
	}

	[Fact]
	public void PlayRunsTurnsMovesAndLightThenResetReloads ()
	{
		string output = Start.Run (new[] { "1" }.Concat (Start.Commands ("move", "turnRight", "turnRight", "turnRight", "move", "light"))
			.Concat (new[] { "click:playIcon", "wait:6", "show", "click:resetIcon" }).ToArray ());
		// Trace: from (0, 2.1, 0) facing +X, a move reaches x = 2.1. Three right turns leave it
		// facing +Z, and the second move reaches z = 2.1. The light then falls on the side block
		// below.
		Assert.Contains ("Boy_anim (2.10, 2.10, 2.10) facing (0.00, 0.00, 1.00)", output);
		Assert.Contains ("Cube (2.10, 0.00, 2.10) facing (0.00, 0.00, 1.00) material Light", output);
		Assert.Contains ("sound lightClip", output);
		Assert.Contains ("Button 1174,614,91,91 resetIcon", output);
		Assert.EndsWith ("scene 1 Sequence 1\n", output);

		// One left turn ends where three right turns did.
		Assert.Contains ("Boy_anim (2.10, 2.10, 2.10) facing (0.00, 0.00, 1.00)", Start.RunProgram (1, "move", "turnLeft", "move"));
	}

	[Fact]
	public void BlockedMoveStopsTheProgram ()
	{
		string output = Start.RunProgram (1, "move", "move", "move", "light");
		// Moves reach x = 2.1 and 4.2, and the third is blocked by the top block at x = 6.3, at
		// the player's height. The light after it never runs, so no sound is printed.
		Assert.Contains ("Boy_anim (4.20, 2.10, 0.00)", output);
		Assert.DoesNotContain ("sound", output);
	}

	[Fact]
	public void JumpClimbsDropsOrDoesNothing ()
	{
		// The first jump has nothing to climb or drop; then a climb onto the top block and a drop off it.
		Assert.Contains ("Boy_anim (8.40, 2.10, 0.00)", Start.RunProgram (1, "jump", "move", "move", "jump", "jump"));
	}

	[Fact]
	public void LightingEveryLightBlockFinishesTheLevel ()
	{
		// Moves and the jump carry the player to x = 2.1, then 4.2, then onto the top block. The
		// two lights land on the blocks named in lightCubes.
		string[] level = new[] { "1" }.Concat (Start.Commands ("move", "light", "move", "jump", "light")).Append ("click:playIcon").ToArray ();
		string output = Start.Run (level.Concat (new[] { "wait:6", "show", "wait:7", "show", "click:NextIcon" }).ToArray ());
		string[] shows = output.Split ("\nskybox ");
		Assert.Single (Regex.Matches (output, "Successfully lit"));
		Assert.Contains ("sound clapsClip", shows [0]);
		Assert.Contains ("Boy_anim (6.30, 4.20, 0.00) facing (1.00, 0.00, 0.00) clip step1", shows [0]);
		Assert.Contains ("Fireworks(Clone)", shows [0]);
		// This is the skybox line of the first show, so the win skybox is already set at six
		// seconds. The same part holds the second show, seven seconds on, where the fireworks are
		// gone.
		Assert.StartsWith ("winSkybox", shows [1]);
		Assert.DoesNotContain ("hintTxture", shows [0]);
		Assert.Contains ("Button 1174,72,91,91 NextIcon", shows [0]);
		Assert.DoesNotContain ("Fireworks(Clone)", shows [1]);
		Assert.EndsWith ("scene 2 Sequence 2\n", output);

		level [0] = "32";
		// Next on the last level, 32, leads back to the menu rather than to help at 33.
		Assert.EndsWith ("scene 0 Menu\n", Start.Run (level.Concat (new[] { "wait:6", "click:NextIcon" }).ToArray ()));
	}

	[Fact]
	public void HomeOrEscapeLeavesTheLevel ()
	{
		Assert.EndsWith ("scene 0 Menu\n", Start.Run ("9", "click:homeIcon"));
		Assert.EndsWith ("scene 0 Menu\n", Start.Run ("9", "key:Escape"));
	}

	[Fact]
	public void WalkingOffABlockColoursItOrTurnsItWhite ()
	{
		// Off the first block, back off the second, then off the first again.
		string output = Start.RunProgram (1, "move", "turnRight", "turnRight", "move", "turnRight", "turnRight", "move");
		Assert.Contains ("Cube (0.00, 0.00, 0.00) facing (0.00, 0.00, 1.00) material white (Instance) color 1.000,1.000,1.000", output);
		// The four \S+ skip "facing" and the three parts of its vector. The lookahead asserts that
		// the second block's colour is anything but white, since it was walked off once and the
		// first block twice.
		Assert.Matches (@"Cube \(2.10, 0.00, 0.00\) \S+ \S+ \S+ \S+ material white \(Instance\) color (?!1.000,1.000,1.000)", output);
	}
}

public class LoopsAndProceduresTests {
	[Fact]
	public void LoopCountRepeatsTheProgramAndWrapsToZero ()
	{
		// In the Loops level, clicking the count button showing 1 raises it to 2. The program then
		// runs twice: move, light, move, light.
		string twice = Start.Run ("17", "click:moveIcon", "click:lightIcon", "click:1", "click:playIcon", "wait:6", "show");
		Assert.Contains ("Label 925,500,85,85 X", twice);
		Assert.Contains ("Boy_anim (4.20, 2.10, 0.00)", twice);
		Assert.Contains ("Cube (2.10, 0.00, 0.00) facing (0.00, 0.00, 1.00) material Light", twice);
		Assert.Contains ("Cube (4.20, 0.00, 0.00) facing (0.00, 0.00, 1.00) material Light", twice);

		string none = Start.Run ("17", "click:moveIcon", "click:1", "click:2", "click:3", "click:4", "show", "click:playIcon", "wait:2", "show");
		// Four clicks take the count 1 → 2 → 3 → 4 → 0, and with zero repeats Play leaves the
		// player where it started.
		Assert.Contains ("Button 1010,500,91,91 0", none);
		Assert.Contains ("Boy_anim (0.00, 2.10, 0.00)", none.Split ("\nskybox ") [1]);

		// Once played, the program is not changed by a drop or by a click in the grid.
		string played = Start.Run ("17", "click:moveIcon", "click:lightIcon", "click:playIcon", "drag:321,659:1119,267", "click:moveIcon", "wait:6", "show");
		// One move, run once, ends at x = 2.1, so the later drop and click were not added.
		Assert.Contains ("Boy_anim (2.10, 2.10, 0.00)", played);
		Assert.Contains ("Button 942,232,71,71 moveIcon", played);
	}

	[Fact]
	public void ProcedureCallsRunTheProcedureInPlace ()
	{
		string output = Start.Run ("25", "click:procIcon", "click:procIcon", "drag:moveIcon:977,535", "drag:lightIcon:977,535",
			"drag:jumpIcon:977,535", "drag:jumpIcon:977,535", "drag:jumpIcon:977,535", "show", "click:1119,552", "click:1119,552", "click:playIcon", "wait:6", "show");
		string[] shows = output.Split ("\nskybox ");
		// Five drops at the procedure row leave four buttons on it. Two clicks on its third cell,
		// at x 1119, then remove both jumps, leaving move and light.
		Assert.Equal (4, Regex.Matches (shows [0], @"Button \S+,517,71,71").Count);
		Assert.Equal (2, Regex.Matches (shows [1], @"Button \S+,517,71,71").Count);
		// Two calls each run move and light, lighting x = 2.1 and 4.2 and ending at x = 4.2.
		Assert.Contains ("Boy_anim (4.20, 2.10, 0.00)", shows [1]);
		Assert.Contains ("Cube (2.10, 0.00, 0.00) facing (0.00, 0.00, 1.00) material Light", shows [1]);
		Assert.Contains ("Cube (4.20, 0.00, 0.00) facing (0.00, 0.00, 1.00) material Light", shows [1]);
	}
}
