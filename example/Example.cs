// The start: does the engine's part. Builds the scene named by the first argument (Game when there
// is none), runs frames, takes typed lines as clicks, key presses and waits, and prints the screen.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every member is static; Main runs the console loop and Build, Make and Screen serve it and the
/// tests.
/// </summary>
public static class Example
{
	public static void Main(string[] args)
	{
		// Load calls the loader at once, so it must be set first; a scene load asked for during a
		// frame reaches Build through the same field.
		Engine.loader = Build;
		Engine.Load(args.Length > 0 ? args[0] : "Game");
		// One frame before the first print runs every new behaviour's Start, so the first line
		// shows the scene after it.
		Engine.Frame();
		Console.WriteLine(Screen());
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if(line.StartsWith("wait "))
			{
				// With the 0.25 s step, "wait 1" runs 4 frames and "wait 0.1" still runs 1; text
				// after "wait " that is not a number makes float.Parse throw.
				Engine.Play(float.Parse(line.Substring(5)));
			}
			else
			{
				// A KeyCode name, or any line of digits, which TryParse also takes as an enum
				// value, is held for the next frame; other lines are clicked by method name, and a
				// name no active component declares does nothing.
				if(Enum.TryParse(line, out KeyCode key))
					Engine.Press(key);
				else
					Engine.Click(line);
				// This frame lets Update see the key, then runs any scene load that the click or
				// key asked for.
				Engine.Frame();
			}
			Console.WriteLine(Screen());
		}
	}

	// Builds a scene as the engine would from its file; the general canvas is built once and kept.
	public static void Build(string scene)
	{
		// A fresh load destroys the kept canvas too; instance still points at it, but the stub's
		// == makes a destroyed component equal null, so the canvas and overlay are built again.
		if(GeneralCanvas.instance == null)
		{
			GameObject canvas = Make("GeneralCanvas");
			canvas.AddComponent<GeneralCanvas>();
			GameObject overlay = Make("BlackArea", canvas);
			overlay.AddComponent<Animator>();
			overlay.AddComponent<BlackArea>();
			// Each object is kept on its own, since only the object passed is marked, not its
			// children.
			UnityEngine.Object.DontDestroyOnLoad(canvas);
			UnityEngine.Object.DontDestroyOnLoad(overlay);
		}
		if(scene == "Game")
		{
			GameObject camera = Make("Main Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<GameManager>();
			AdMan ads = Make("AdMan").AddComponent<AdMan>();
			ads.videoPopUp = Make("VideoPopUp");
			ads.sharePopUp = Make("RatePopUp");
			ads.explainPopUp = Make("ExplainPopUp");
			ads.explainVideoPopUp = Make("ExplainVideoPopUp");
			ads.purchasePopUp = Make("PurchasePopUp");
			GameObject counter = Make("MessageCounter");
			counter.AddComponent<Animator>();
			ads.messageCountText = Make("Credits", Make("Bubble", counter)).AddComponent<Text>();
			ads.hintsCountText = Make("Hints").AddComponent<Text>();
			ads.hints5Price = Make("5Hints").AddComponent<Text>();
			ads.hints15Price = Make("15Hints").AddComponent<Text>();
			Make("BackKey").AddComponent<EscapeEvent>().sceneName = "Menu";
			// The store singleton outlives scene loads, so each Game load overwrites these two
			// entries.
			SA_Singleton<UM_InAppPurchaseManager>.instance.products["5Hints"] = new UM_InAppProduct { LocalizedPrice = "$0.99" };
			SA_Singleton<UM_InAppPurchaseManager>.instance.products["15Hints"] = new UM_InAppProduct { LocalizedPrice = "$1.99" };
		}
		if(scene == "Menu")
		{
			Make("BackKey").AddComponent<EscapeEvent>().leaveTheApplication = true;
			GameObject dialog = Make("ExitConfirmDialog");
			GameObject panel = Make("DialogPanel", dialog);
			panel.SetActive(false);
			dialog.AddComponent<ConfirmDialog>().panel = panel;
		}
	}
	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent?.transform;
		return made;
	}

	// One line of what the screen shows.
	public static string Screen()
	{
		List<string> shown = new List<string> { Application.loadedLevelName };
		// Entries follow the creation order of the active objects, and one object may add several,
		// such as a PopUp that also holds a Text.
		foreach(GameObject o in Engine.objects.FindAll(o => o.activeSelf))
		{
			if(o.name.EndsWith("PopUp") || o.name.EndsWith("Panel"))
				shown.Add(o.name);
			if(o.GetComponent<BlackArea>() != null)
				shown.Add(o.GetComponent<Animator>().GetBool("Running") ? "dark" : "clear");
			if(o.GetComponent<Text>() != null)
				shown.Add(o.name + " " + o.GetComponent<Text>().text);
			if(o.GetComponent<GameManager>() != null)
				shown.Add((o.GetComponent<GameManager>().isRunning ? "running " : "paused ") + o.GetComponent<GameManager>().timer.seconds + "s");
		}
		shown.Add(GoogleMobileAd.banner != null && GoogleMobileAd.banner.visible ? "banner" : "no banner");
		shown.Add("interstitials " + GoogleMobileAd.interstitialsShown);
		return string.Join(" | ", shown);
	}
}
