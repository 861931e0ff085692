// The start: does the engine's part. It builds scenes 0-3 in code (objects, components, inspector
// values, blank placeholder art on a 1024x768 screen), loads scene 0 and runs the engine
// stand-in's frame loop on the commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Player
{
	public const string Help = "commands: show, click LABEL, type TEXT, press KEY..., wait SECONDS, quit\n";

	public static void Main()
	{
		// Engine.Start resets the engine and loads scene 0 through Build; that scene's Awake calls
		// run only after Build has added every object.
		Engine.Start(Build);
		Console.Write(Help);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Console.Write(Do(line));
		// At end of input without a quit command, Application.Quit still runs, so
		// OnApplicationQuit handlers are called either way.
		if (!Engine.quit) Application.Quit();
	}

	/// <summary>Carries out one typed command and returns what it prints.</summary>
	public static string Do(string command)
	{
		// Splits at the first space only, so "click New Game" gives the argument "New Game"; a
		// blank line leaves words[0] empty and matches case "".
		string[] words = command.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
			case "show":
				return string.Join("\n", Engine.screen) + "\n";
			case "click":
				Engine.click = argument;
				Engine.Frame();
				// A click counts as taken only if something set Engine.click back to null during
				// the frame; otherwise it is cleared here, because Frame resets key and typed but
				// not click.
				if (Engine.click == null) return "";
				Engine.click = null;
				return "nothing to click named " + argument + "\n";
			case "type":
				Engine.typed = argument;
				Engine.Frame();
				return "";
			case "press":
				// One frame per key, since Frame clears Engine.key at its end: "press 1 2" gives
				// two frames that each see one key.
				foreach (string key in argument.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
					Engine.key = key;
					Engine.Frame();
				}
				return "";
			case "wait":
				// Seconds become frames at Time.deltaTime, so "wait 0.1" is 0.1 / 0.02 = 5 frames;
				// the loop stops early once a frame quits, and a non-number makes double.Parse
				// throw.
				for (int frames = (int)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0 && !Engine.quit; frames--) Engine.Frame();
				return "";
			case "quit":
				Application.Quit();
				return "";
			case "":
				return "";
		}
		return Help;
	}

	private static readonly Font font = new Font { name = "placeholder" };

	/// <summary>
	/// Blank textures of the given size; the name is what the tests look for, as in "texture
	/// signal-4-bars".
	/// </summary>
	private static Texture2D Art(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }

	/// <summary>
	/// Builds a menu object: the button handler T is added ahead of MenuController, so Awake, Start
	/// and Update reach it first; controller is null in scenes 1 and 3.
	/// </summary>
	private static MenuController Menu<T>(bool escape, GameObject controller) where T : ButtonHandler, new()
	{
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<T>();
		MenuController menuController = menu.AddComponent<MenuController>();
		menuController.enableEscape = escape;
		menuController.controller = controller;
		menuController.background = Art("menu-background", 1024, 768);
		return menuController;
	}

	/// <summary>The operation display, with its operator textures in op-code order.</summary>
	private static OperationDisplay Display(GameObject owner, Vector3 position)
	{
		OperationDisplay display = owner.AddComponent<OperationDisplay>();
		display.numericFont = font;
		display.operators = new Texture2D[] { Art("minus", 128, 128), Art("plus", 128, 128), Art("times", 128, 128) };
		display.answerBackground = Art("answer-background", 300, 150);
		display.position = position;
		return display;
	}

	/// <summary>Builds scene 0 splash, 1 main menu, 2 game or 3 statistics.</summary>
	public static void Build(int scene)
	{
		if (scene == 0) {
			// ThinkGear and DataLogger get a DontDestroyOnLoad component, and the job tests check
			// that the same two objects are still found after the game scene loads, while Load
			// drops every object not kept.
			GameObject thinkGear = new GameObject("ThinkGear");
			thinkGear.AddComponent<ThinkGearEx>();
			thinkGear.AddComponent<DontDestroyOnLoad>();
			GameObject dataLogger = new GameObject("DataLogger");
			dataLogger.AddComponent<TrainerDatabase>();
			dataLogger.AddComponent<DontDestroyOnLoad>();
			new GameObject("SignalQualityMeter").AddComponent<SignalQualityMeter>().signalTextures = new Texture[] {
				Art("signal-0-bars", 32, 24), Art("signal-1-bar", 32, 24), Art("signal-2-bars", 32, 24),
				Art("signal-3-bars", 32, 24), Art("signal-4-bars", 32, 24), Art("signal-waiting", 32, 24) };
			new GameObject("Splash").AddComponent<LoadSplashScreen>();
		}
		else if (scene == 1) {
			Menu<MainMenuButtonHandler>(false, null).banner = Art("banner", 512, 128);
			ThinkGearGUI headsetWindow = new GameObject("ThinkGearGUI").AddComponent<ThinkGearGUI>();
			headsetWindow.guiHeaderFont = font;
			headsetWindow.enableBaudDisplay = true;
			headsetWindow.enableFirmwareDisplay = true;
		}
		else if (scene == 2) {
			GameObject game = new GameObject("Game");
			game.AddComponent<GameRunner>();
			// Components on Game get Awake, Start and Update in the order added, so GameRunner and
			// the display come before MathGameController, MathGameGUI and the thermometer.
			Display(game, new Vector3(360, 150, 0));
			game.AddComponent<MathGameController>();
			MathGameGUI gameGUI = game.AddComponent<MathGameGUI>();
			gameGUI.guiHeaderFont = gameGUI.descriptionFont = font;
			HeadsetThermometer thermometer = game.AddComponent<HeadsetThermometer>();
			thermometer.background = Art("attention-bar", 1, 1);
			thermometer.position = new Rect(700, 40, 275, 20);
			thermometer.labelFont = font;
			// The game's escape menu points at the Game object, unlike the menus of scenes 1 and
			// 3.
			Menu<GameButtonHandler>(true, game);
		}
		else if (scene == 3) {
			GameObject statistics = new GameObject("Statistics");
			statistics.AddComponent<StatisticsController>();
			// Only the statistics display sets disableDisplay to false; the game display keeps its
			// default.
			Display(statistics, new Vector3(40, 100, 0)).disableDisplay = false;
			CorrectIndicator indicator = statistics.AddComponent<CorrectIndicator>();
			indicator.correct = Art("correct", 64, 64);
			indicator.incorrect = Art("incorrect", 64, 64);
			indicator.position = new Vector3(300, 450, 0);
			GraphDisplay graph = statistics.AddComponent<GraphDisplay>();
			graph.position = new Rect(420, 520, 300, 120);
			graph.background = Art("graph-background", 300, 120);
			graph.cursor = Art("cursor", 16, 16);
			graph.eventIndicator = Art("problem-marker", 1, 1);
			StatisticsGUI statisticsGUI = statistics.AddComponent<StatisticsGUI>();
			statisticsGUI.scoreFont = statisticsGUI.labelFont = font;
			statisticsGUI.buttonTextures = new Texture2D[] { Art("first", 48, 48), Art("previous", 48, 48), Art("next", 48, 48), Art("most-recent", 48, 48), Art("delete", 48, 48) };
			SessionBadge badge = statistics.AddComponent<SessionBadge>();
			badge.badgeBackground = Art("badge", 128, 128);
			badge.position = new Vector3(820, 60, 0);
			badge.badgeFont = font;
			Menu<GameButtonHandler>(true, null);
		}
	}
}
