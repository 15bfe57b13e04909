// The start: does the Unity engine's part for the scripts in src/. It lays out the scene that they look
// up by name, with blank placeholder art, sends Awake, Start, then each frame FixedUpdate and Update,
// and turns the commands read from standard input into clicks, pointer frames and waits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Send walks this array in order, so every message reaches BackgroundResize first, then
	/// ButtonManager, then SnowBallTouchScript; only these three components ever receive Awake,
	/// Start, FixedUpdate or Update.
	/// </summary>
	private static MonoBehaviour[] scripts;
	/// <summary>
	/// Kept in the same order as the names below, so State lists the interactable buttons as gift,
	/// eat, sing, sleep, snow, talk.
	/// </summary>
	private static Button[] buttons;
	private static Animator dog;
	private static SpriteRenderer gift;
	private static ParticleSystem snow;
	private static AudioSource music, voice;
	private static Transform leftEye, rightEye, background;

	public static void Main()
	{
		// Prints one state line before any input, then one line per input line until end of input;
		// an unknown command prints its usage line ahead of its state line.
		Load();
		Console.WriteLine(State());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Run(line));
		}
	}

	/// <summary>A new scene, which replaces the old one, then Awake and Start.</summary>
	public static void Load()
	{
		// Each call drops the whole previous scene and the leftover one-frame input flags, so a
		// fresh Load does not find stale objects by name and does not carry a press over from
		// earlier commands.
		GameObject.roots.Clear();
		Screen.width = 1920;
		Screen.height = 1080;
		Input.held = Input.pressed = Input.released = false;
		Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
		// A half-height of 5 at 1080 pixels gives 10/1080 world units per pixel, so screen point
		// 960,540 maps to world 0,0 and 906,972 maps to -0.5,4.
		Camera.main.orthographicSize = 5;
		Camera.main.transform.position = new Vector3(0, 0, -10);

		GameObject backgroundObject = new GameObject("background");
		background = backgroundObject.transform;
		backgroundObject.AddComponent<SpriteRenderer>().sprite = new Sprite("background", 1024, 768);

		GameObject dogObject = new GameObject("dog");
		dog = dogObject.AddComponent<Animator>();
		dog.Play("radva se");
		GameObject head = new GameObject("glava", dogObject);
		leftEye = new GameObject("l oko ob", head).transform;
		leftEye.position = new Vector3(-0.5f, 1.5f);
		rightEye = new GameObject("d oko ob", head).transform;
		rightEye.position = new Vector3(0.5f, 1.5f);
		GameObject body = new GameObject("body", dogObject);
		// The stub sprite size is pixels/100, so the body's bounds are 3 by 3 units centred on
		// 0,-1, spanning x -1.5 to 1.5 and y -2.5 to 0.5, which covers the screen centre.
		body.transform.position = new Vector3(0, -1);
		body.AddComponent<SpriteRenderer>().sprite = new Sprite("body", 300, 300);

		GameObject giftObject = new GameObject("Gift");
		giftObject.AddComponent<Animator>();
		gift = new GameObject("me40 gift copy", giftObject).AddComponent<SpriteRenderer>();
		snow = new GameObject("Snow").AddComponent<ParticleSystem>();
		music = new GameObject("Objects").AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "music", length = 180 };

		GameObject canvas = new GameObject("Canvas");
		ButtonManager manager = canvas.AddComponent<ButtonManager>();
		voice = canvas.AddComponent<AudioSource>();
		// Index i of this array is wired to name i below, so adding a button means adding to both
		// arrays at the same position.
		Action[] clicks = { manager.PlayGiftAnimation, manager.EatAnimation, manager.SingAnimation, manager.doSleep, manager.doSnow, manager.setRecording };
		buttons = new[] { "gift", "eat", "sing", "sleep", "snow", "talk" }.Select((name, i) =>
		{
			Button button = new GameObject(name, canvas).AddComponent<Button>();
			button.onClick = clicks[i];
			return button;
		}).ToArray();
		EventSystem.current = new GameObject("EventSystem").AddComponent<EventSystem>();

		scripts = new MonoBehaviour[] { backgroundObject.AddComponent<BackgroundResize>(), manager, body.AddComponent<SnowBallTouchScript>() };
		Send("Awake");
		Send("Start");
	}

	/// <summary>Runs one command and returns the state line after it.</summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ');
		// A word that does not parse becomes NaN, so Takes rejects the command instead of treating
		// the word as zero.
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		// Takes needs the exact count; "down 10" or "wait x" falls through to the unknown-command
		// line.
		bool Takes(int count) => numbers.Length == count && !numbers.Any(float.IsNaN);
		Button button = buttons.FirstOrDefault(b => b.gameObject.name == words[0]);
		if (button != null && Takes(0))
		{
			// The pointer counts as over a UI object for this one frame even when the button is
			// not interactable; only an interactable button is selected and has its handler run.
			EventSystem.current.pointerOver = true;
			if (button.interactable)
			{
				EventSystem.current.currentSelectedGameObject = button.gameObject;
				button.onClick();
			}
			Frame();
		}
		else if (words[0] == "down" && Takes(2))
		{
			Input.mousePosition = new Vector3(numbers[0], numbers[1]);
			// pressed lasts one frame and held lasts until "up"; a second "down" without "up"
			// fires pressed again and moves the pointer.
			Input.held = Input.pressed = true;
			Frame();
		}
		else if (words[0] == "up" && Takes(0))
		{
			Input.held = false;
			Input.released = true;
			Frame();
		}
		else if (words[0] == "wait" && Takes(1))
		{
			// Runs a frame about every 10 ms of wall-clock time so the scripts' timers advance;
			// zero or a negative number of seconds runs no frame.
			DateTime end = DateTime.Now.AddSeconds(numbers[0]);
			while (DateTime.Now < end)
			{
				Thread.Sleep(10);
				Frame();
			}
		}
		else if (words[0] == "screen" && Takes(2))
		{
			// The cast truncates, so "screen 1000.9 800" gives a width of 1000.
			Screen.width = (int)numbers[0];
			Screen.height = (int)numbers[1];
			Frame();
		}
		else
		{
			Console.WriteLine("unknown command: " + line + " (commands: gift, eat, sing, sleep, snow, talk, down X Y, up, wait S, screen W H)");
		}
		return State();
	}

	public static string State()
	{
		string On(bool on) => on ? "on" : "off";
		string Number(float n) => n.ToString("0.##", CultureInfo.InvariantCulture);
		// Shows gift as "-" while the gift renderer has no sprite, and eye angles as z degrees
		// with at most two decimals, e.g. "eyes=90 111.8".
		return "dog=" + dog.state + " | gift=" + (gift.sprite ? gift.sprite.name : "-") + " | snow=" + On(snow.enableEmission)
			+ " | music=" + On(music.isPlaying) + " | voice=" + On(voice.isPlaying)
			+ " | buttons=" + string.Join(" ", buttons.Where(b => b.interactable).Select(b => b.gameObject.name))
			+ " | eyes=" + Number(leftEye.eulerAngles.z) + " " + Number(rightEye.eulerAngles.z)
			+ " | background=" + Number(background.localScale.x) + " " + Number(background.localScale.y);
	}

	private static void Frame()
	{
		Send("FixedUpdate");
		Send("Update");
		// Clearing here keeps GetMouseButtonDown/Up and the click's selection true for exactly the
		// one frame after the command.
		Input.pressed = Input.released = false;
		EventSystem.current.pointerOver = false;
		EventSystem.current.currentSelectedGameObject = null;
	}

	/// <summary>Calls the method of that name on every script that has one, as the engine does.</summary>
	private static void Send(string message)
	{
		foreach (MonoBehaviour script in scripts)
		{
			// A script with no method of that name is skipped; private methods are found too, as
			// Unity messages may be private.
			script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
		}
	}
}
