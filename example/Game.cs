/*
 * Drives the engine from typed commands, one at a time. Start resets the Engine, registers the
 * scene builders, loads saved preferences from a tab-separated file, loads the first scene and
 * steps one frame. Do splits a command, hands it to Run, which dispatches it and hands object
 * commands to Act. Input commands add touches or keys to the Engine's shared state and then
 * advance frames of Dt. Do returns the Engine log lines added during the command, followed by the
 * lines Print buffered in the shared shown builder, which each Do call replaces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// The host: builds the scenes, runs frames of 1/30 s and plays one typed command at a time.
public static class Game
{
	/// <summary>
	/// The frame length that wait relies on: "wait 2" rounds 2 × 30 to 60 frames.
	/// </summary>
	const float Dt = 1f / 30;
	/// <summary>
	/// Lines printed during the current Do call; Print appends to it, so it must be set before
	/// Print runs.
	/// </summary>
	static StringBuilder shown;

	// prefsFile: the saved preferences to start with, as a device keeps them between runs.
	public static void Start(string scene = "ads", string prefsFile = null)
	{
		Engine.Reset();
		// Builders are registered only while the scene table is empty, so later Start calls reuse
		// them.
		if (Engine.scenes.Count == 0) {
			MenuScenes.Register(Engine.scenes);
			CityScenes.Register(Engine.scenes);
		}
		if (prefsFile != null && File.Exists(prefsFile))
			foreach (string line in File.ReadAllLines(prefsFile)) {
				// At most three parts, so a value containing tabs stays whole: kind, key, value.
				string[] p = line.Split('\t', 3);
				// The kind chooses the parse, always with the invariant culture:
				// "float\tvolume\t0.5" stores 0.5f, and any kind other than int or float keeps the
				// text as a string.
				Engine.prefs[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
					: p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
			}
		Engine.Load(scene);
		// One frame runs right after loading, before the first command arrives.
		Engine.Frame(Dt);
	}

	// One line a key: its kind (int, float or string), the key and the value, tab-separated.
	public static void SavePrefs(string prefsFile)
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, object> p in Engine.prefs)
			lines.Add((p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Value(p.Value));
		File.WriteAllLines(prefsFile, lines);
	}

	public static string Do(string command)
	{
		// Index of the first log entry this command can add, so earlier entries are not returned
		// again.
		int first = Engine.log.Count;
		shown = new StringBuilder();
		try {
			// Empty entries are dropped, so "wait   2" gives ["wait", "2"]. A missing argument
			// throws IndexOutOfRangeException and a malformed number throws FormatException; both
			// become "Bad command". Other exceptions are not caught.
			Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			Print("Bad command: " + command);
		}
		StringBuilder all = new StringBuilder();
		for (int i = first; i < Engine.log.Count; i++)
			all.AppendLine(Engine.log[i]);
		// Engine log lines come first, then the lines printed by this command.
		return all.Append(shown).ToString();
	}

	static void Run(string[] a)
	{
		// Blank lines and lines starting with # do nothing and step no frame.
		if (a.Length == 0 || a[0].StartsWith("#"))
			return;
		// The screen centre is the default tap point and the base for drag and pinch.
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		switch (a[0]) {
		case "wait":
			// Seconds × 30 rounded to whole frames: "wait 0.5" runs 15 frames, and "wait 0.01"
			// rounds to 0 and runs none.
			for (int n = (int)Math.Round(F(a[1]) * 30); n > 0; n--)
				Engine.Frame(Dt);
			return;
		case "prefs":
			Prefs();
			return;
		case "ads":
			// whether the ad networks have an ad to give
			if (a[1] != "on" && a[1] != "off")
				break;
			// All six ready flags take the same value; any word other than on or off falls through
			// to "Unknown command".
			AdColony.videoReady = AdColony.v4vcReady = Chartboost.interstitialReady = Chartboost.rewardedVideoReady
				= Advertisement.ready = UnityAdsHelper.ready = a[1] == "on";
			return;
		case "key":
			if (a[1] != "escape")
				break;
			// Escape counts as released during the one frame that follows.
			Engine.keysUp.Add(KeyCode.Escape);
			Engine.Frame(Dt);
			return;
		case "drag":
			// A single finger at the centre that moved by (X, Y) during this frame.
			Engine.touches.Add(new Touch { phase = TouchPhase.Moved, position = centre, deltaPosition = new Vector2(F(a[1]), F(a[2])) });
			Engine.Frame(Dt);
			return;
		case "pinch":
			// two fingers, each moved D/2 outwards, ending D + 200 px apart
			float d = F(a[1]) / 2;
			Engine.touches.Add(new Touch { phase = TouchPhase.Moved, position = centre - new Vector2(d + 100, 0), deltaPosition = new Vector2(-d, 0) });
			Engine.touches.Add(new Touch { phase = TouchPhase.Moved, position = centre + new Vector2(d + 100, 0), deltaPosition = new Vector2(d, 0) });
			Engine.Frame(Dt);
			return;
		case "click": case "touch": case "move": case "speed": case "show":
			if (a[0] == "click" || a[0] == "touch")
				Engine.StartAll();	// input reaches a scene after its scripts' Start
			// a[1] names the object to find; when nothing matches, only a message is printed and
			// no frame runs.
			GameObject go = Engine.Find(a[1]);
			if (go == null)
				Print("No object " + a[1]);
			else
				Act(go, a, centre);
			return;
		}
		Print("Unknown command: " + string.Join(" ", a));
	}

	static void Act(GameObject go, string[] a, Vector2 centre)
	{
		switch (a[0]) {
		case "show":
			Show(go, a[1]);
			return;
		case "click":
			// as a finger presses it: only a shown, interactable button or toggle, and while a dialog
			// that covers the screen (tagged "Dialog") is shown, only one inside it (the last built, when
			// several are); running what the scene wired to it
			Button b = go.GetComponent<Button>();
			Toggle tg = go.GetComponent<Toggle>();
			GameObject[] covers = GameObject.FindGameObjectsWithTag("Dialog");
			Transform t = go.transform;
			// Climbs from the pressed object towards the root until it reaches the last dialog
			// found. If the root is passed, t becomes null and the press is refused. With no
			// dialog found, the loop does not run and t stays non-null.
			while (covers.Length > 0 && t != null && t.gameObject != covers[covers.Length - 1])
				t = t.parent;
			// Refused when the object is inactive in the hierarchy, has neither a Button nor a
			// Toggle, has a Button that is not interactable, or lies outside the covering dialog.
			if (!go.activeInHierarchy || (b == null ? tg == null : !b.interactable) || t == null) {
				Print(a[1] + " cannot be pressed");
				return;
			}
			if (b != null)
				b.onClick.Invoke();
			else {
				// A toggle is always switched on, never off, before its listeners run.
				tg.isOn = true;
				tg.onValueChanged.Invoke();
			}
			break;
		case "touch":
			// the camera looks along +z from where the tap at X, Y lands on the object
			Camera cam = Camera.main;
			if (cam == null) {
				Print("No main camera");
				return;
			}
			Vector2 at = a.Length > 3 ? new Vector2(F(a[2]), F(a[3])) : centre;
			// With the rotation reset, the camera faces +z. It is placed 0.5 units back along the
			// ray through the tap point, so that ray passes through the object's position.
			cam.transform.rotation = Quaternion.Euler(0, 0, 0);
			cam.transform.position = go.transform.position - cam.ScreenPointToRay(at).direction * 0.5f;
			Engine.touches.Add(new Touch { phase = TouchPhase.Began, position = at });
			break;
		case "move":
			go.transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4]));
			break;
		case "speed":
			Rigidbody r = go.GetComponent<Rigidbody>();
			if (r == null) {
				Print(a[1] + " has no Rigidbody");
				return;
			}
			r.velocity = new Vector3(F(a[2]), F(a[3]), F(a[4]));
			break;
		}
		// Each action that was not refused ends with exactly one frame.
		Engine.Frame(Dt);
	}

	static void Show(GameObject go, string path)
	{
		Transform t = go.transform;
		// "(parent hidden)" marks an object that is active itself but inactive because an ancestor
		// is hidden.
		Print(path + ": active " + go.activeSelf + (go.activeSelf && !go.activeInHierarchy ? " (parent hidden)" : "")
			+ ", position " + V(t.position) + ", euler " + V(t.eulerAngles) + ", scale " + V(t.localScale));
		Renderer rd = go.GetComponent<Renderer>();
		// A sprite renderer is reported by its sprite; any other renderer is reported by its
		// material, colour and texture.
		SpriteRenderer sr = rd as SpriteRenderer;
		if (sr != null)
			Print("  sprite " + N(sr.sprite) + ", colour " + C(sr.color) + (sr.enabled ? "" : ", hidden"));
		else if (rd != null)
			Print("  material " + N(rd.material) + ", colour " + C(rd.material.color) + ", texture " + N(rd.material.mainTexture) + (rd.enabled ? "" : ", hidden"));
		Text tx = go.GetComponent<Text>();
		if (tx != null)
			Print("  text \"" + tx.text + "\", colour " + C(tx.color));
		Image im = go.GetComponent<Image>();
		if (im != null)
			Print("  image " + N(im.sprite) + ", colour " + C(im.color));
		Button bt = go.GetComponent<Button>();
		if (bt != null)
			Print("  button interactable " + bt.interactable);
		Toggle tg = go.GetComponent<Toggle>();
		if (tg != null)
			Print("  toggle on " + tg.isOn);
		Animator an = go.GetComponent<Animator>();
		if (an != null)
			foreach (KeyValuePair<string, bool> f in an.flags)
				Print("  animator " + f.Key + " " + f.Value);
		AudioSource au = go.GetComponent<AudioSource>();
		if (au != null)
			Print("  audio " + N(au.clip) + ", playing " + au.isPlaying);
		List<string> kids = new List<string>();
		// Lists direct children only, marking those that are inactive themselves.
		foreach (Transform c in t)
			kids.Add(c.name + (c.gameObject.activeSelf ? "" : " (hidden)"));
		if (kids.Count > 0)
			Print("  children: " + string.Join(", ", kids));
	}

	static void Prefs()
	{
		// Keys are sorted so the listing comes out in the same order each time.
		foreach (string k in new SortedSet<string>(Engine.prefs.Keys))
			Print(k + " = " + Value(Engine.prefs[k]));
	}

	static string Value(object v) { return Convert.ToString(v, CultureInfo.InvariantCulture); }

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	/// <summary>
	/// A null object prints as "none".
	/// </summary>
	static string N(UnityEngine.Object o) { return o == null ? "none" : o.name; }
	static string V(Vector3 v) { return "(" + R(v.x) + ", " + R(v.y) + ", " + R(v.z) + ")"; }
	static string C(Color c) { return "(" + R(c.r) + ", " + R(c.g) + ", " + R(c.b) + ", " + R(c.a) + ")"; }
	/// <summary>
	/// Rounds to two decimals; adding 0.0 turns -0 into 0, so -0.001 prints as "0", not "-0".
	/// </summary>
	static string R(float x) { return (Math.Round(x, 2) + 0.0).ToString(CultureInfo.InvariantCulture); }

	static void Print(string line)
	{
		// Echoes the line to the console at once and also keeps it for Do's return value.
		Console.WriteLine(line);
		shown.AppendLine(line);
	}
}
