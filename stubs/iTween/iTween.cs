// Stand-in for iTween (the tweening library), only what the arrows call: Hash and ColorTo. The tween
// is real: the color of the object's SpriteRenderers and UI Graphics (children included) moves to
// the target over "time" seconds (default 1) after "delay" seconds; "color" is the target color,
// "a" only the target alpha.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour {
	Hashtable _args;
	float _time;
	float _delay;
	float _elapsed;

	SpriteRenderer[] _renderers;
	Graphic[] _graphics;
	Color[] _fromRenderers;
	Color[] _fromGraphics;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ColorTo(GameObject target, Color color, float time) {
		ColorTo(target, Hash("color", color, "time", time));
	}

	/// <summary>
	/// A new color tween replaces one still running on the same object.
	/// </summary>
	public static void ColorTo(GameObject target, Hashtable args) {
		iTween[] running = target.GetComponents<iTween>();
		for (int i = 0; i < running.Length; i++) {
			Destroy(running[i]);
		}

		iTween tween = target.AddComponent<iTween>();
		tween._args = args;
		tween._time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween._delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	void Update() {
		if (_delay > 0f) {
			_delay -= Time.deltaTime;
			return;
		}

		// The start colors are taken when the tween begins, after the delay.
		if (_renderers == null) {
			_renderers = GetComponentsInChildren<SpriteRenderer>();
			_graphics = GetComponentsInChildren<Graphic>();
			_fromRenderers = new Color[_renderers.Length];
			for (int i = 0; i < _renderers.Length; i++) {
				_fromRenderers[i] = _renderers[i].color;
			}
			_fromGraphics = new Color[_graphics.Length];
			for (int i = 0; i < _graphics.Length; i++) {
				_fromGraphics[i] = _graphics[i].color;
			}
		}

		_elapsed += Time.deltaTime;
		float t = _time <= 0f ? 1f : Mathf.Clamp01(_elapsed / _time);
		for (int i = 0; i < _renderers.Length; i++) {
			_renderers[i].color = Color.Lerp(_fromRenderers[i], Target(_fromRenderers[i]), t);
		}
		for (int i = 0; i < _graphics.Length; i++) {
			_graphics[i].color = Color.Lerp(_fromGraphics[i], Target(_fromGraphics[i]), t);
		}

		if (t >= 1f) {
			Destroy(this);
		}
	}

	Color Target(Color from) {
		Color to = _args.Contains("color") ? (Color)_args["color"] : from;
		if (_args.Contains("a")) {
			to.a = Convert.ToSingle(_args["a"]);
		}
		return to;
	}
}
