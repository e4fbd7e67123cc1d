// The host's part: level 0 built as the editor would, and the phone's input typed one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static void Main()
	{
		// Interpolated numbers in print and the stub's ToString use the current culture, so this
		// keeps a dot as their decimal mark.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		load();
		Console.WriteLine("accel X Y Z, touch X Y, lift, wait S, call OBJECT METHOD [ARGS], set OBJECT MEMBER VALUES");
		// ReadLine gives null at the end of input, which ends the program.
		for (string line; (line = Console.ReadLine()) != null;)
			run(line);
	}

	/// <summary>
	/// Engine.load clears the scene and the coroutines before build runs, so each call starts from
	/// a fresh level, which the tests rely on.
	/// </summary>
	public static void load()
	{
		Application.levels = new Action[] { build };
		Application.LoadLevel(0);
	}

	/// <summary>
	/// The RectTransform replaces the Transform that every GameObject gets. Hiding an object here
	/// sends no OnDisable, because the stub holds messages back while a level loads.
	/// </summary>
	static GameObject ui(string name, bool active, params Type[] types)
	{
		var o = new GameObject(name, types.Prepend(typeof(RectTransform)).ToArray());
		o.SetActive(active);
		return o;
	}

	static Transform point(string name, float x)
	{
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, 0, 0);
		return o.transform;
	}

	/// <summary>
	/// All fields are set while Engine.loading is on, so no behaviour gets OnEnable before its
	/// references are in place.
	/// </summary>
	static void build()
	{
		var game = new GameObject("Game", typeof(AccelerometerInput), typeof(AudioSource));
		// One object carries three behaviours, and call and set reach members of any of them by
		// the name Crib.
		var crib = ui("Crib", true, typeof(Image), typeof(Pendulum), typeof(SwitchBaby));
		var bar = ui("Bar", true, typeof(Image));
		var debugText = ui("DebugText", true, typeof(Text));
		var sleeping = ui("Sleeping", false, typeof(ScaleSizeAnim));
		var crying = ui("Crying", false, typeof(Shake), typeof(TearsAnimation));
		var music = ui("Music", false, typeof(SineWaveCreator));
		var goodNight = ui("GoodNight", false, typeof(ScaleSizeAnim));
		var sprites = new[] { "crib1", "crib2", "crib3" }.Select(n => new Sprite { name = n }).ToArray();

		var main = game.GetComponent<AccelerometerInput>();
		main.delay = 0.5f;
		main.multiplier = 10;
		main.volumeFloat = 0.02f;
		main.delayForGoodNight = 3;
		main._audioSource = game.GetComponent<AudioSource>();
		main._debugText = debugText.GetComponent<Text>();
		main._pendulumn = crib.GetComponent<Pendulum>();
		main.sleepingAnim = sleeping;
		main.cryingAnim = crying;
		main.musicAnims = music;
		main._bar = bar.GetComponent<Image>();
		main._switchBaby = crib.GetComponent<SwitchBaby>();
		main._shake = crying.GetComponent<Shake>();

		crib.GetComponent<Image>().sprite = sprites[0];
		var pendulum = crib.GetComponent<Pendulum>();
		pendulum.speed = 40;
		pendulum._mainGame = main;

		var switchBaby = crib.GetComponent<SwitchBaby>();
		switchBaby.target = crib;
		switchBaby.cribImage = crib.GetComponent<Image>();
		switchBaby.cribSprites = sprites;
		// The good-night test finds the crib between -8 and 0, then between 0 and 8, then back at
		// 0.
		switchBaby._leftPosition = point("Left", -8);
		switchBaby._rightPosition = point("Right", 8);
		switchBaby._orignalPosition = point("Middle", 0);
		switchBaby.timeToMove = 1;
		switchBaby._mainGame = main;
		switchBaby.goodNightMessage = goodNight;

		main._shake.shakeVector = new Vector3(0.1f, 0.1f, 0);
		main._shake.speed = 0.5f;
		var tears = crying.GetComponent<TearsAnimation>();
		tears.speed = 0.3f;
		tears.tears = new[] { 1, 2, 3 }.Select(n => ui("Tear" + n, false, typeof(Image), typeof(ScaleSizeAnim))).ToArray();
		foreach (var tear in tears.tears)
		{
			// Parenting ties each tear's activeInHierarchy to Crying, and the stub destroys
			// children along with their parent.
			tear.transform.parent = crying.transform;
			var fade = tear.GetComponent<ScaleSizeAnim>();
			fade.shouldChangeAPlha = true;
			fade.sprite = tear.GetComponent<Image>();
			fade.playOnstart = false;
		}
		var pulse = sleeping.GetComponent<ScaleSizeAnim>();
		pulse.isAttachedWithTarget = pulse.shouldRepeat = true;
		pulse.scaleVectorUp = new Vector3(1.2f, 1.2f, 1);
		pulse.scaleVectorDown = new Vector3(1, 1, 1);
		var pop = goodNight.GetComponent<ScaleSizeAnim>();
		pop.isAttachedWithTarget = true;
		pop.scaleVectorUp = new Vector3(1, 1, 1);
		// Starts at zero scale, so its tween to (1, 1, 1) grows it from nothing.
		goodNight.transform.localScale = new Vector3(0, 0, 1);

		new GameObject("MainCamera", typeof(Camera));
		var lines = new GameObject("Lines", typeof(LineMaker)).GetComponent<LineMaker>();
		lines.lineMaterial = new Material(Shader.Find("Line"));
		lines.hand = ui("Hand", true).GetComponent<RectTransform>();
		lines.alienIvite = ui("InvitePanel", false);
		lines.alienInvitePlayer = ui("InvitePlayerPanel", false);
		lines.alienWildCard = ui("WildCardPanel", false);
		lines.alienForcePanel = ui("ForcePanel", false);
	}

	/// <summary>
	/// Each case takes its words from the front of the queue and ignores any left over. A failure
	/// is printed with its line instead of thrown, so the loop goes on.
	/// </summary>
	public static void run(string line)
	{
		// Runs of spaces count as one, so a blank line gives no words and is skipped.
		var words = new Queue<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		if (words.Count == 0)
			return;
		try
		{
			switch (words.Dequeue())
			{
				case "accel": Input.acceleration = (Vector3)value(typeof(Vector3), words); break;
				// Arguments are evaluated left to right, so the first number is X.
				case "touch": Input.touch(number(words), number(words)); break;
				case "lift": Input.lift(); break;
				// For example, wait 0.5 runs round(0.5 / 0.02) = 25 frames, then prints the scene.
				case "wait": Engine.run(number(words)); print(); break;
				case "call":
					var (target, member) = find(words, MemberTypes.Method);
					var m = (MethodInfo)member;
					// Words fill the parameters in order, so drawPoints 1 1 0 2 2 0 gives two
					// Vector3s. DoNotWrapExceptions lets the method's own message reach the catch
					// below.
					m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Select(p => value(p.ParameterType, words)).ToArray(), null);
					break;
				case "set":
					(target, member) = find(words, MemberTypes.Field);
					var f = (FieldInfo)member;
					f.SetValue(target, value(f.FieldType, words));
					break;
				default: Console.WriteLine($"unknown command: {line}"); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine($"{line}: {e.Message}");
		}
	}

	static string next(Queue<string> words) => words.TryDequeue(out var w) ? w : throw new Exception("a value is missing");
	static float number(Queue<string> words) => float.Parse(next(words), CultureInfo.InvariantCulture);

	/// <summary>
	/// A Vector3 takes three words as x, y, z; any other type takes one word through
	/// Convert.ChangeType.
	/// </summary>
	static object value(Type type, Queue<string> words) => type == typeof(Vector3)
		? new Vector3(number(words), number(words), number(words))
		: Convert.ChangeType(next(words), type, CultureInfo.InvariantCulture);

	// The first of the object and its components that has a public member of that name.
	static (object, MemberInfo) find(Queue<string> words, MemberTypes kinds)
	{
		string name = next(words), member = next(words);
		// Only active objects are found, so hidden ones cannot be called or set.
		var o = GameObject.Find(name) ?? throw new Exception($"no active object named {name}");
		// The GameObject is tried before its components, which follow in the order they were
		// added, so a GameObject field such as name wins.
		foreach (var target in o.components.Prepend<object>(o))
			if (target.GetType().GetMember(member).FirstOrDefault(m => (m.MemberType & kinds) != 0) is MemberInfo found)
				return (target, found);
		throw new Exception($"{name} has no public {member}");
	}

	static void print()
	{
		Console.WriteLine($"time {Time.time:0.00}");
		foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
		{
			var t = o.transform;
			var line = $"  {o.name} pos {t.position} rot {t.localRotation.z:0.###} scale {t.localScale}";
			if (o.GetComponent<Text>() is Text text)
				line += $" text \"{text.text}\"";
			if (o.GetComponent<Image>() is Image image)
				line += $" sprite {image.sprite?.name ?? "none"} color {image.color} fill {image.fillAmount:0.###}";
			if (o.GetComponent<AudioSource>() is AudioSource audio)
				line += $" volume {audio.volume:0.###}";
			if (o.GetComponent<LineRenderer>() is LineRenderer lineRenderer)
				line += " line " + string.Join(" ", lineRenderer.positions);
			Console.WriteLine(line);
		}
	}
}
