// The host's part of the engine: takes a player's commands, one a line, and runs frames after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static entry for the command loop: Execute picks a verb by the first word, drives input or scene
/// objects through SceneManager, then lets the scene settle before returning what it prints.
/// </summary>
public static class Host
{
	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Execute(string line)
	{
		// Splitting drops empty entries, so runs of spaces count as one separator and a blank line
		// yields no words.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with '#' print nothing and run no frames.
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		string output = "";
		// Reads word i as a float in the invariant culture, so "0.5" parses the same whatever the
		// machine's locale.
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "click": output = Click(w[1]); break;
			case "type":
				GameObject field = SceneManager.Find(w[1]);
				if (field == null) return w[1] + ": no existe\n";
				// Everything after the object's name is rejoined with single spaces, e.g. "type
				// input_email a  b" sets the text "a b".
				field.GetComponent<InputField>().text = string.Join(" ", w.Skip(2));
				break;
			// Show returns at once, so unlike most verbs it skips RunUntilIdle below and only
			// reads state.
			case "show": return Show(w[1]);
			case "touch":
				var touches = new List<Touch>();
				// Words after "touch" are taken four at a time as x, y, dx, dy for one moved
				// touch, and a trailing group of fewer than four is ignored; e.g. "touch 10 20 1
				// 0" gives one touch at (10,20) moving by (1,0), then exactly one frame runs.
				for (int i = 1; i + 3 < w.Length; i += 4)
					touches.Add(new Touch { position = new Vector2(F(i), F(i + 1)), deltaPosition = new Vector2(F(i + 2), F(i + 3)), phase = TouchPhase.Moved });
				Input.SetTouches(touches.ToArray());
				SceneManager.Frame();
				break;
			case "axis": Input.SetAxis(w[1], F(2)); break;
			case "mouse": Input.mousePosition = new Vector3(F(1), F(2), 0); break;
			case "release": Input.Release(); break;
			case "hit": output = Hit(w[1], w[2]); break;
			case "frames":
				// Runs the given number of frames; zero or a negative count runs none.
				for (int i = int.Parse(w[1]); i > 0; i--) SceneManager.Frame();
				break;
			case "load": SceneManager.LoadScene(w[1]); break;
			default: return "comando desconocido: " + w[0] + "\n";
		}
		// Reached by every verb that does not return early, so a click, load or input change is
		// processed before its output is printed.
		SceneManager.RunUntilIdle();
		return output;
	}

	/// <summary>As a Button's OnClick: only when the Button is enabled and every CanvasGroup above it is interactable.</summary>
	static string Click(string name)
	{
		GameObject go = SceneManager.Find(name);
		Button button = go == null ? null : go.GetComponent<Button>();
		// A name that is not found, an object without a Button, one inactive in the hierarchy or a
		// disabled Button all give the same refusal.
		if (button == null || !go.activeInHierarchy || !button.enabled)
			return name + ": no se puede pulsar\n";
		// Walks from the button up to the root; one non-interactable CanvasGroup anywhere on that
		// chain refuses the click, e.g. a button inside a panel hidden with Scenes.Show(cg,
		// false).
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			CanvasGroup cg = t.GetComponent<CanvasGroup>();
			if (cg != null && !cg.interactable) return name + ": no se puede pulsar\n";
		}
		// An exception from a listener is logged and swallowed, so the command still returns an
		// empty result and RunUntilIdle still runs.
		try { button.onClick.Invoke(); }
		catch (Exception e) { Debug.LogError(e.ToString()); }
		return "";
	}

	/// <summary>
	/// Simulates a contact between two named objects, notifying each side's scripts about the
	/// other.
	/// </summary>
	static string Hit(string a, string b)
	{
		GameObject first = SceneManager.Find(a), second = SceneManager.Find(b);
		// When both are missing, only the first name is reported.
		if (first == null || second == null) return "hit: no existe " + (first == null ? a : b) + "\n";
		Contact(first, second);
		Contact(second, first);
		return "";
	}

	static void Contact(GameObject target, GameObject other)
	{
		// One message per MonoBehaviour on target; a Collider2D on other makes it a 2D trigger
		// enter carrying that collider, otherwise a 3D collision enter wrapping other.
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
		{
			if (other.GetComponent<Collider2D>() != null)
				SceneManager.Send(mb, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
			else
				SceneManager.Send(mb, "OnCollisionEnter", new Collision(other));
		}
	}

	/// <summary>What the object shows, and the GUI labels of the last frame.</summary>
	public static string Show(string name)
	{
		// Builds one line of space-separated key=value parts, one per component type present,
		// starting with the active state and followed by transform values and public static
		// fields.
		GameObject go = SceneManager.Find(name);
		if (go == null) return name + ": no existe\n";
		var parts = new List<string> { "active=" + go.activeInHierarchy };
		Text text = go.GetComponent<Text>();
		if (text != null) parts.Add("text=\"" + text.text + "\"" + (text.enabled ? "" : " (oculto)"));
		InputField input = go.GetComponent<InputField>();
		if (input != null) parts.Add("input=\"" + input.text + "\"");
		Image image = go.GetComponent<Image>();
		// The override sprite wins over the base sprite; with neither, the name part is empty, and
		// " (oculto)" marks a disabled Image as it does a disabled Text.
		if (image != null) parts.Add("sprite=" + (image.overrideSprite ?? image.sprite)?.name + " color=" + image.color + (image.enabled ? "" : " (oculto)"));
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		if (sr != null) parts.Add("color=" + sr.color);
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.material != null) parts.Add("material=" + renderer.material.name);
		CanvasGroup cg = go.GetComponent<CanvasGroup>();
		if (cg != null) parts.Add("alpha=" + cg.alpha + " interactable=" + cg.interactable);
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null) parts.Add("audio=" + (audio.isPlaying ? "playing" : "stopped") + " mute=" + audio.mute);
		Button button = go.GetComponent<Button>();
		if (button != null) parts.Add("button=" + (button.enabled ? "on" : "off"));
		Rigidbody body = go.GetComponent<Rigidbody>();
		if (body != null) parts.Add("velocity=" + body.velocity);
		parts.Add("position=" + go.transform.position + " scale=" + go.transform.localScale);
		// The scripts' public static state, such as the score, the lives or the copter's game over.
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			foreach (var f in mb.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
				parts.Add(mb.GetType().Name + "." + f.Name + "=" + f.GetValue(null));
		string shown = name + ": " + string.Join(" ", parts) + "\n";
		// GUI labels get a second line only when the last frame drew any.
		if (GUI.labels.Count > 0) shown += "gui: " + string.Join(" | ", GUI.labels) + "\n";
		return shown;
	}
}
