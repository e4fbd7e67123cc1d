using System;
using System.IO;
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
		run("accel 0 0 -1");
	}

	static void run(params string[] lines) { foreach (var line in lines) Program.run(line); }
	static T get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static bool shown(string name) => GameObject.Find(name) != null;
	static AccelerometerInput game => get<AccelerometerInput>("Game");
	static float speed => get<Pendulum>("Crib").speed;
	static Transform crib => GameObject.Find("Crib").transform;
	static float volume => get<AudioSource>("Game").volume;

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
	public void bar_baby_and_music_keep_their_state_between_thresholds()
	{
		run("call Game setStart");
		Engine.run(5.5f);
		Assert.Equal(Color.green, get<Image>("Bar").color);
		Engine.run(0.5f);
		Assert.True(get<Image>("Bar").color.Equals(Color.red) && shown("Sleeping"));
		Engine.run(10);
		Assert.True(shown("Crying") && !shown("Music"));
		run("accel 0 0 -1.2");
		Engine.run(2);
		Assert.False(shown("Music"));
		Engine.run(0.5f);
		Assert.True(shown("Music"));
		Engine.run(3.5f);
		Assert.True(shown("Crying"));
		Engine.run(0.5f);
		Assert.True(shown("Sleeping") && !shown("Crying"));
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
	public void falling_below_38_cancels_good_night()
	{
		run("call Game setStart");
		Engine.run(4);
		Assert.True(game.isRunning && !shown("GoodNight"));
	}

	[Fact]
	public void should_switch_runs_the_switch_once()
	{
		run("set Crib shouldSwitch true", "wait 0.02");
		Assert.True(shown("GoodNight") && !get<SwitchBaby>("Crib").shouldSwitch);
		Engine.run(4.1f);
		Assert.Equal((new Vector3(0, 0, 0), true), (crib.position, game.isRunning));
		Engine.run(3);
		Assert.False(shown("GoodNight"));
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
	public void the_example_prints_the_screen_and_says_what_is_wrong()
	{
		var screen = new StringWriter();
		var console = Console.Out;
		Console.SetOut(screen);
		run("jump", "call Nobody setStart", "set Crib fly 1", "set Crib speed 12", "wait 0");
		Console.SetOut(console);
		var lines = screen.ToString().Split('\n');
		Assert.Equal(new[] { "unknown command: jump", "call Nobody setStart: no active object named Nobody", "set Crib fly 1: Crib has no public fly" }, lines.Take(3));
		Assert.Contains("  Crib pos (0, 0, 0) rot 0 scale (1, 1, 1) sprite crib1 color RGBA(1, 1, 1, 1) fill 1", lines);
		Assert.Equal(12, speed);
	}
}
