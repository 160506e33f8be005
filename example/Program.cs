// The engine's part, as a scene does it in Unity: builds the menu scene that mainmenu expects, runs
// its frames, and passes a player's clicks, typed one a line, to the menu. Once scene 2 loads, it
// builds the level: the chosen truck and a traffic car, each turning its wheels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		// Main can run several times in one process, so this also drops the objects, coroutines
		// and scene index that an earlier run left behind.
		Application.LoadLevel (0); // the menu's scene, from nothing
		var menu = new GameObject ("menu").AddComponent<mainmenu> ();
		menu.audio = menu.gameObject.AddComponent<AudioSource> ();
		menu.Buttonaudiclip = new AudioClip ();
		menu.soundONOff = new [] { new Sprite { name = "on" }, new Sprite { name = "off" } };
		menu.TruckPrices.AddRange (new [] { 0, 500, 1000, 1500 });
		// Every object made through Show is kept here in creation order, which is the order Print
		// lists the active ones in.
		var shown = new List<GameObject> ();
		GameObject Show (string name, bool active)
		{
			shown.Add (new GameObject (name));
			shown.Last ().SetActive (active);
			return shown.Last ();
		}
		// Each name must be a public field of mainmenu, or GetField gives null and SetValue
		// throws; only the play button and the lock buttons start active.
		foreach (var name in "mainPanel TruckSelectionPanel LevelSelectionPanel quitPanel settingPanel notEnoughCoinsPanel LoadingScreenPanel playButtonTruck BuyButton lockButton1 lockButton2 lockButton3".Split (' ')) {
			typeof (mainmenu).GetField (name).SetValue (menu, Show (name, name.StartsWith ("play") || name.StartsWith ("lock")));
		}
		menu.Trucks = new GameObject ("Trucks");
		for (int i = 0; i < 4; i++) {
			Show ("truck" + i, i == 0).transform.SetParent (menu.Trucks.transform);
		}
		menu.ScoreText = new GameObject ("ScoreText").AddComponent<Text> ();
		menu.soundBtn = new GameObject ("soundBtn");
		var sound = menu.soundBtn.AddComponent<Image> ();
		menu.lvls = new GameObject ("lvls");
		var levels = Enumerable.Range (1, 10).Select (i => new GameObject ("level" + i).AddComponent<Button> ()).ToList ();
		levels.ForEach (b => b.transform.SetParent (menu.lvls.transform));

		RCCCarControllerV2 car = null;
		List<GameObject> truckWheels = null, trafficWheels = null;
		// Gives each public field of the behaviour a new object of the field's name and returns
		// them in reflection's field order, so every such field must accept a GameObject.
		List<GameObject> Wheels (MonoBehaviour behaviour) => behaviour.GetType ().GetFields ().Select (f => {
			var wheel = new GameObject (f.Name);
			f.SetValue (behaviour, wheel);
			return wheel;
		}).ToList ();
		string Angles (List<GameObject> wheels) => string.Join (" ", wheels.Select (w => w.transform.localEulerAngles.x));
		// Before the level exists this prints the menu line, such as "mainPanel playButtonTruck
		// lockButton1 lockButton3 truck0 | coins 1200 | sound off | levels 4"; after, each wheel's
		// x angle.
		void Print () => Console.WriteLine (car != null ? "truck " + Angles (truckWheels) + " | traffic " + Angles (trafficWheels)
			: string.Join (" ", shown.Where (o => o.activeSelf).Select (o => o.name)) + " | coins " + menu.ScoreText.text + " | sound " + sound.sprite.name + " | levels " + levels.Count (b => b.interactable));

		// Calls the menu's Start, if it has one, and Update, so the first line shows what they set
		// up.
		Engine.Frame ();
		Print ();
		for (string line; (line = Console.ReadLine ()) != null;) {
			var words = line.Split (' ', 2);
			// Once LoadLevel clears the scene the menu object is gone, and menu commands then fall
			// through; DeclaredOnly keeps inherited methods such as StartCoroutine from being
			// typed.
			var method = Engine.objects.Contains (menu.gameObject) ? typeof (mainmenu).GetMethod (words [0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) : null;
			try {
				var parameters = method?.GetParameters ();
				// A method runs only when its parameter count equals the words after it:
				// "leveltime 90" passes one argument, "Truckselection" none.
				if (parameters?.Length == words.Length - 1) {
					// A hidden button can't be clicked: only the play button that shows chooses a truck.
					if (method.Name == "Truckselection" && !menu.playButtonTruck.activeSelf) {
						Console.WriteLine ("the play button is hidden: this truck is not owned");
						continue;
					}
					// The text is converted with the invariant culture, so for an int parameter
					// "90" becomes 90 and "x" raises the FormatException caught below.
					method.Invoke (menu, parameters.Select (p => Convert.ChangeType (words [1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ());
				} else if (line == "Escape") {
					Input.keyDown = KeyCode.Escape;
				} else if (words [0] == "wait" && words.Length == 2) {
					// The step is a power of two, so "wait 2" runs exactly 32 frames, and the
					// frame after the commands makes 33.
					for (float t = float.Parse (words [1], CultureInfo.InvariantCulture); t > 0; t -= Engine.step) {
						Engine.Frame ();
					}
				} else if (words [0] == "speed" && words.Length == 2 && car != null) {
					car.speed = float.Parse (words [1], CultureInfo.InvariantCulture);
				} else {
					Console.WriteLine ("unknown command: " + line);
					// Skipping here leaves out the frame and the print, so a rejected line moves
					// no time.
					continue;
				}
			} catch (FormatException) {
				Console.WriteLine ("not a number: " + line);
				continue;
			}
			// The first accepted line after scene 2 loads builds the level; a non-null car keeps
			// it from being built again.
			if (Application.loadedLevel == 2 && car == null) {
				car = new GameObject ("truck" + mainmenu.currentTruck).AddComponent<RCCCarControllerV2> ();
				truckWheels = Wheels (car.gameObject.AddComponent<tyreRotate> ());
				trafficWheels = Wheels (new GameObject ("traffic").AddComponent<TrafictyreRotate> ());
				Console.WriteLine ("level " + mainmenu.currentlevel + ", time " + mainmenu.currenttimeoflevel + ", truck " + mainmenu.currentTruck);
			}
			Engine.Frame ();
			Print ();
		}
	}
}
