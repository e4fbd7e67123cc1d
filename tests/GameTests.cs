/*
 * Drives the game through the example's commands and the stub's frame loop, with one xUnit test
 * per behaviour. xUnit builds a new instance for each test, so the constructor reloads level 0
 * every time. The engine's state is static, so the tests run one at a time. A load does not reset
 * Time.time, so the tests measure spans with Engine.run. The helpers use GameObject.Find, which
 * sees only active objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	public GameTests()
	{
		Program.load();
		// Input is static, so a tilt set by an earlier test would otherwise carry over.
		run("accel 0 0 -1");
	}

	/// <summary>
	/// Program.run prints a failed command instead of throwing, so a bad line shows up only when a
	/// later assertion fails.
	/// </summary>
	static void run(params string[] lines) { foreach (var line in lines) Program.run(line); }
	static T get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static bool shown(string name) => GameObject.Find(name) != null;
	static AccelerometerInput game => get<AccelerometerInput>("Game");
	static float speed => get<Pendulum>("Crib").speed;
	static Transform crib => GameObject.Find("Crib").transform;
	static float volume => get<AudioSource>("Game").volume;
	static LineMaker lines => get<LineMaker>("Lines");
	/// <summary>
	/// build makes no object named Line, so this works only after the game has made one.
	/// </summary>
	static Vector3[] line => get<LineRenderer>("Line").positions;

	[Fact]
	public void rocking_gently_speeds_the_crib_up_and_the_baby_falls_asleep()
	{
		run("call Game setStart");
		Engine.run(11.02f);
		Assert.Equal(("Current Speed: 19", 18f, Color.red), (get<Text>("DebugText").text, speed, get<Image>("Bar").color));
		Assert.Equal(0.56f, volume, 3);
		Assert.Equal(0.45f, get<Image>("Bar").fillAmount, 3);
		Assert.True(shown("Crying") && !shown("Sleeping") && game._shake.canShake);
		run("accel 0 0 -1.2");
		Engine.run(4);
		Assert.Equal(("Current Speed: 32", 34f), (get<Text>("DebugText").text, speed));
		Assert.Equal(0.72f, volume, 3);
		Assert.True(shown("Sleeping") && !shown("Crying") && shown("Music") && !game._shake.canShake);
		run("accel 0 0 -2");
		Engine.run(0.5f);
		Assert.Equal(33, speed);
	}

	[Fact]
	public void the_crib_swings_between_its_turning_points_once_started()
	{
		Engine.run(1);
		Assert.Equal(0, crib.localRotation.z);
		run("accel 0 0 -1.2", "call Game setStart");
		var z = Enumerable.Range(0, 149).Select(n => { Engine.frame(); return crib.localRotation.z; }).ToList();
		Assert.InRange(z.Max(), 0.3f, 0.31f);
		Assert.InRange(z.Min(), -0.31f, -0.3f);
		Assert.Equal(40, speed);
	}

	[Fact]
	public void speed_and_volume_stop_at_zero()
	{
		run("call Game setStart");
		Engine.run(26.02f);
		var z = crib.localRotation.z;
		Engine.run(0.4f);
		Assert.Equal((0f, 0f, z), (speed, volume, crib.localRotation.z));
	}

	[Fact]
	public void good_night_after_three_seconds_at_the_top_switches_the_baby_and_resets()
	{
		run("accel 0 0 -1.2", "call Game setStart");
		Engine.run(3.02f);
		Assert.True(!game.isRunning && shown("GoodNight"));
		Engine.run(2.5f);
		Assert.InRange(crib.position.x, -7.9f, -0.1f);
		Engine.run(1);
		Assert.False(shown("GoodNight"));
		Assert.InRange(crib.position.x, 0.1f, 7.9f);
		Assert.Contains(get<Image>("Crib").sprite, get<SwitchBaby>("Crib").cribSprites);
		Engine.run(0.9f);
		Assert.Equal((new Vector3(0, 0, 0), true, 20f, 1f), (crib.position, game.isRunning, speed, volume));
	}

	[Fact]
	public void should_switch_runs_the_switch_once()
	{
		run("set Crib shouldSwitch true", "wait 0.02");
		Assert.True(shown("GoodNight") && !get<SwitchBaby>("Crib").shouldSwitch);
	}

	[Fact]
	public void restart_game_loads_a_fresh_level()
	{
		run("call Game setStart", "wait 2");
		var old = game;
		run("call Game restartGame", "wait 2");
		Assert.NotSame(old, game);
		Assert.Equal((false, 40f, null, 0f), (game.isRunning, speed, get<Text>("DebugText").text, crib.localRotation.z));
	}

	[Fact]
	public void the_crying_baby_shakes_around_its_place_and_comes_back_once_asleep()
	{
		run("call Game setStart");
		Engine.run(11.02f);
		var moves = Enumerable.Range(0, 50).Select(n => { Engine.frame(); return game.cryingAnim.transform.position; }).ToList();
		// The offsets stay within the 0.1 shakeVector set in build, and more than 45 distinct
		// positions in 50 frames means the crib moves on nearly every frame.
		Assert.True(moves.All(p => Math.Abs(p.x) <= 0.1f && Math.Abs(p.y) <= 0.1f && p.z == 0) && moves.Distinct().Count() > 45);
		run("accel 0 0 -1.2");
		Engine.run(5.5f);
		Assert.Equal(new Vector3(0, 0, 0), game.cryingAnim.transform.position);
	}

	[Fact]
	public void tears_show_one_at_a_time_fade_then_all_hide_and_start_over()
	{
		run("call Game setStart");
		Engine.run(11);
		var tears = game.cryingAnim.GetComponent<TearsAnimation>().tears;
		string shownTears(float seconds) { Engine.run(seconds); return string.Concat(tears.Select(t => t.activeSelf ? 1 : 0)); }
		Assert.Equal(new[] { "100", "110", "111", "000", "000", "100", "110" }, Enumerable.Range(0, 7).Select(n => shownTears(0.3f)));
		Assert.Equal(-0.05f, tears[0].GetComponent<Image>().color.a, 3);
		Assert.Equal(1, tears[1].GetComponent<Image>().color.a);
		game.isRunning = false;
		Engine.run(0.5f);
		game.cryingAnim.SetActive(false);
		Assert.Equal("111", shownTears(1));
		game.cryingAnim.SetActive(true);
		// shownTears(0) runs no frame, so the tears are expected to be hidden by OnEnable alone,
		// which SetActive sends at once when an object's activity changes.
		Assert.Equal("000", shownTears(0));
		Assert.Equal("100", shownTears(0.3f));
	}

	[Fact]
	public void sleeping_pulses_up_and_down_until_stopped_and_again_once_started()
	{
		run("call Game setStart");
		Vector3 scale(float seconds) { Engine.run(seconds); return GameObject.Find("Sleeping").transform.localScale; }
		Vector3 up = new Vector3(1.2f, 1.2f, 1), down = new Vector3(1, 1, 1);
		Assert.Equal((up, down, up), (scale(1), scale(0.5f), scale(0.5f)));
		run("call Sleeping stopTween");
		Assert.Equal(down, scale(1));
		run("call Sleeping startTween");
		Assert.Equal(up, scale(0.5f));
	}

	[Fact]
	public void a_finished_tween_hides_removes_or_resets_its_object_as_set()
	{
		var goodNight = get<SwitchBaby>("Crib").goodNightMessage;
		var pop = goodNight.GetComponent<ScaleSizeAnim>();
		// Hiding first makes SetActive(true) a change, which is the only case in which the stub
		// sends OnEnable; half a second of frames then runs.
		void show() { goodNight.SetActive(false); goodNight.SetActive(true); Engine.run(0.5f); }
		pop.shouldDisable = true;
		show();
		Assert.Equal((false, new Vector3(1, 1, 1)), (goodNight.activeSelf, goodNight.transform.localScale));
		pop.shouldDisable = false;
		pop.ResetScaleOnDone = true;
		show();
		Assert.Equal((true, new Vector3(0, 0, 0)), (goodNight.activeSelf, goodNight.transform.localScale));
		pop.shoulDestroy = true;
		show();
		Assert.DoesNotContain(goodNight, Engine.objects);
	}

	[Fact]
	public void the_music_line_is_a_sine_wave_that_moves_with_time()
	{
		run("call Game setStart");
		Engine.run(1);
		var line = get<LineRenderer>("Music").positions;
		Assert.Equal(20, line.Length);
		// Point 5 is expected at x = 0.5, y = sin(5 + 3t). Time.time is read here because it
		// carries on from earlier tests.
		Assert.Equal(new Vector3(5 * 0.1f, Mathf.Sin(5 + Time.time * 3), 0), line[5]);
	}

	[Fact]
	public void a_moving_finger_draws_while_allowed_and_lifting_it_or_remove_lines_clears_the_line()
	{
		run("set Lines canDraw true", "touch 1060 640", "wait 0.04", "touch 1160 540", "wait 0.02");
		// The stub camera maps (1060, 640) to ((1060 - 960) / 100, (640 - 540) / 100) = (1, 1),
		// and (1160, 540) to (2, 0). The Stationary frame between the two touches adds no point.
		Assert.Equal(new[] { new Vector3(1, 1, 15), new Vector3(2, 0, 15) }, line);
		run("lift", "wait 0.02");
		Assert.True(line.Length == 0 && !lines.canDraw);
		run("set Lines canDraw true", "touch 960 540", "wait 0.02", "call Lines removeLines");
		Assert.True(line.Length == 0 && !lines.canDraw);
	}

	[Fact]
	public void the_tutorial_line_follows_the_hand_while_no_panel_or_alien_chooser_shows()
	{
		lines.Istutorial = lines.canDraw = true;
		lines.hand.position = new Vector3(1, 2, 3);
		Engine.run(0.04f);
		Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(1, 2, 0) }, line);
		foreach (var panel in new[] { lines.alienIvite, lines.alienInvitePlayer, lines.alienWildCard, lines.alienForcePanel })
		{
			panel.SetActive(true);
			Engine.run(0.02f);
			panel.SetActive(false);
		}
		// Destroy removes the object only at the end of the next frame, so that frame still sees
		// the chooser and adds nothing; the frame after it adds the third point.
		GameObject.Destroy(new GameObject("ChooseAlien(Clone)"));
		Engine.run(0.02f);
		Assert.Equal(2, line.Length);
		Engine.run(0.02f);
		Assert.Equal(3, line.Length);
	}

	[Fact]
	public void draw_points_leaves_the_two_point_line_each_time()
	{
		// The wait runs Start on every behaviour first; each drawPoints then leaves only its own
		// two points.
		run("wait 0.02", "call Lines drawPoints 1 1 0 2 2 0", "call Lines drawPoints 3 3 0 4 4 0");
		Assert.Equal(new[] { new Vector3(3, 3, 0), new Vector3(4, 4, 0) }, line);
	}
}
