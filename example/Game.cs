// The start: does the host's part that a Unity scene file and player would. It builds the game's
// scene from its real classes, wires their fields, runs frames, and lets a player click buttons by
// typing their names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class Game {
	/// <summary>
	/// Wait runs this many frames of 1/16 s each, so one Wait advances game time by exactly one
	/// second.
	/// </summary>
	public const int FramesPerSecond = 16;

	/// <summary>
	/// Holds every collider made by Button, paired with its click action, in the order the buttons
	/// were made. Names repeat: both end menus have a "retry" button. Clickable keeps only visible,
	/// enabled ones, and Click takes the first match in this order.
	/// </summary>
	readonly List<(Collider collider, Action click)> buttons = new List<(Collider, Action)>();
	readonly AudioSource audio;
	public readonly MainMenuHandler menu;
	public readonly DataLoader data;
	public readonly Camera viewport;
	public readonly Transform topLeft;
	public readonly Transform bottomRight;

	public Game(params string[] args) {
		// The loop stops one short of the end, so a flag with no value after it is ignored. A
		// value that is not a number makes int.Parse throw.
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "-screen-width") Screen.width = int.Parse(args[i + 1]);
			if (args[i] == "-screen-height") Screen.height = int.Parse(args[i + 1]);
		}
		// GameObject.all and the pending actions are static, so they are cleared before each new
		// scene. Tests build several Games in one process.
		Player.NewScene();
		GameObject root = new GameObject("scene");
		// The root stays inactive while it is built, and children made under it stay inactive too.
		// OnEnable is sent only when the root is switched on at the end, after every field is
		// wired. Objects set inactive here, such as the game and questions, get no message then.
		root.SetActive(false);

		audio = Add<AudioSource>(root, "audio");
		// Clip 0 is the menu's music. game.audios later gets the rest, so its index 0 is level0
		// and index 5 is fail.
		AudioClip[] clips = new[] { "menu", "level0", "level1", "level2", "level3", "win", "fail" }
			.Select(name => new AudioClip { name = name }).ToArray();
		data = Add<DataLoader>(root, "data");
		data.dataText = Resources.Load<TextAsset>("Data");
		UITexture back = Add<UITexture>(root, "back");
		UITexture front = Add<UITexture>(root, "front");

		GameObject mainMenu = Child(root, "main menu");
		GameObject mainGame = Child(root, "game");
		mainGame.SetActive(false);
		menu = mainMenu.AddComponent<MainMenuHandler>();
		menu.mainGame = mainGame;
		menu.mainAudio = audio;
		menu.mainClip = clips[0];
		UITexture background = Add<UITexture>(mainMenu, "background");
		menu.credits = Add<UITexture>(mainMenu, "credits");
		menu.credits.enabled = false;
		Button(Child(mainMenu, "start"), menu.StartGameButton);
		Button(Child(mainMenu, "credits"), menu.CreditsButton);

		GameHandler game = mainGame.AddComponent<GameHandler>();
		GameObject intro = Child(mainGame, "intro");
		ContextController context = intro.AddComponent<ContextController>();
		Animator introAnimator = intro.AddComponent<Animator>();
		// Switching the intro on sends EndEnter to its components on the next frame. Triggering
		// "ok" sends EndExit.
		introAnimator.entryEvent = "EndEnter";
		introAnimator.triggerEvents["ok"] = "EndExit";
		context.title = Add<UILabel>(intro, "title");
		context.title.text = "Well done. Next:";
		context.okButton = Button(Child(intro, "ok"), context.OKButton);
		// The ok button starts off, so in the frame of the start click it can't be clicked yet.
		context.okButton.enabled = false;

		GameObject questions = Child(mainGame, "questions");
		questions.SetActive(false);
		QuestionController qc = questions.AddComponent<QuestionController>();
		questions.AddComponent<Animator>().triggerEvents["what"] = "DEColliders";
		qc.question = Add<UILabel>(questions, "question");
		UILabel[] answers = new UILabel[2];
		// The answers are named answer1 and answer2. The lambda reads parameters.i when clicked,
		// and parameters is declared inside the loop, so each lambda keeps its own.
		for (int i = 1; i <= 2; i++) {
			ButtonParameters parameters = Add<ButtonParameters>(questions, "answer" + i);
			parameters.i = i;
			answers[i - 1] = parameters.gameObject.AddComponent<UILabel>();
			Button(parameters.gameObject, () => game.AnswerButton(parameters.i)).enabled = false;
		}
		GameObject what = Child(questions, "what");
		// Order is answer1, answer2, what. GetComponent finds the colliders that Button added
		// above.
		qc.buttonsC = new[] { answers[0].GetComponent<Collider>(), answers[1].GetComponent<Collider>(), Button(what, qc.WhatButton) };

		GameOverMenu gameOver = Add<GameOverMenu>(root, "game over");
		gameOver.isGameOver = true;
		GameOverMenu win = Add<GameOverMenu>(root, "win");
		Add<UILabel>(win.gameObject, "message").text = "You won.";
		foreach (GameOverMenu end in new[] { gameOver, win }) {
			end.gameObject.SetActive(false);
			end.mainMenu = mainMenu;
			end.backGround = background;
			end.menu = Child(end.gameObject, "menu");
			// Only the win screen shows its menu at once. The game-over menu starts hidden.
			end.menu.SetActive(!end.isGameOver);
			Button(Child(end.menu, "retry"), end.RetryButton);
		}

		// Order is question, answer1, answer2, what, the same as buttonsC.
		game.qLabels = new[] { qc.question, answers[0], answers[1], what.AddComponent<UILabel>() };
		game.context = Add<UILabel>(intro, "context");
		game.dl = data;
		game.mainMenu = mainMenu;
		game.gameOverMenu = gameOver.gameObject;
		game.winMenu = win.gameObject;
		game.mainGameMenus = new[] { intro, questions };
		game.dude = new[] { back, front };
		game.gameOverMessage = Add<UITexture>(gameOver.gameObject, "message");
		game.qc = qc;
		game.sceneAudio = audio;
		game.audios = clips.Skip(1).ToArray();

		Camera main = Add<Camera>(root, "main camera");
		main.gameObject.tag = "MainCamera";
		main.orthographicSize = 1;
		viewport = Add<Camera>(root, "viewport camera");
		UIViewport viewportCamera = viewport.gameObject.AddComponent<UIViewport>();
		viewportCamera.topLeft = topLeft = Child(root, "top left").transform;
		viewportCamera.bottomRight = bottomRight = Child(root, "bottom right").transform;
		// With the default 800×600 screen and orthographicSize 1, a world unit is 300 pixels.
		// WorldToScreenPoint puts topLeft at (100, 450) and bottomRight at (700, 150).
		topLeft.localPosition = new Vector3(-1, 0.5f, 0);
		bottomRight.localPosition = new Vector3(1, -0.5f, 0);

		root.SetActive(true);
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static T Add<T>(GameObject parent, string name) where T : Component, new() => Child(parent, name).AddComponent<T>();

	Collider Button(GameObject button, Action click) {
		Collider collider = button.AddComponent<Collider>();
		buttons.Add((collider, click));
		return collider;
	}

	/// <summary>
	/// This checks the collider's own enabled flag and whether its object and all its parents are
	/// active.
	/// </summary>
	IEnumerable<(Collider collider, Action click)> Clickable =>
		buttons.Where(b => b.collider.enabled && b.collider.gameObject.activeInHierarchy);

	/// <summary>
	/// Clicks the named buttons in this frame, in order, and returns those that were not clickable.
	/// </summary>
	public List<string> Click(params string[] names) {
		List<string> refused = new List<string>();
		foreach (string name in names) {
			// When nothing matches, FirstOrDefault gives a tuple whose click is null. Names are
			// clicked one after another in the same frame, so a later name sees what earlier
			// clicks changed.
			Action click = Clickable.FirstOrDefault(b => b.collider.gameObject.name == name).click;
			if (click == null) refused.Add(name);
			else click();
		}
		return refused;
	}

	public void Wait() {
		for (int i = 0; i < FramesPerSecond; i++) Player.Frame(1f / FramesPerSecond);
	}

	public string Describe() {
		StringBuilder screen = new StringBuilder();
		// Only enabled behaviours on active objects count. Lines come out in object-creation
		// order.
		List<Component> shown = GameObject.all.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components).Where(c => c is Behaviour b && b.enabled).ToList();
		foreach (UITexture picture in shown.OfType<UITexture>())
			screen.AppendLine($"picture {picture.gameObject.name}: {picture.mainTexture?.name ?? "none"}");
		// A label with empty text or zero alpha is left out, which is how a faded label disappears
		// from the description.
		foreach (UILabel label in shown.OfType<UILabel>().Where(l => !string.IsNullOrEmpty(l.text) && l.color.a > 0))
			screen.AppendLine($"text {label.gameObject.name}: {label.text}");
		screen.AppendLine("buttons: " + string.Join(" ", Clickable.Select(b => b.collider.gameObject.name)));
		if (audio.isPlaying) screen.AppendLine($"music: {audio.clip.name}" + (audio.loop ? ", looping" : ", once"));
		Rect rect = viewport.rect;
		// The invariant culture keeps '.' as the decimal point, with at most three decimals: 0.1
		// prints as "0.1".
		screen.AppendLine(FormattableString.Invariant($"viewport: {rect.x:0.###} {rect.y:0.###} {rect.width:0.###} {rect.height:0.###}"));
		return screen.ToString();
	}

	public static void Main(string[] args) {
		Game game = new Game(args);
		game.Wait();
		Console.Write(game.Describe());
		// Each input line is one batch of clicks, followed by one second of frames, until input
		// ends.
		for (string line; (line = Console.ReadLine()) != null;) {
			foreach (string name in game.Click(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
				Console.WriteLine($"{name}: not clickable");
			game.Wait();
			Console.WriteLine();
			Console.Write(game.Describe());
		}
	}
}
