// The host's input and output: taps and drags on objects by name, and a text screen.
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host {

	// The n-th (from 1) active object of that name, or null.
	public static GameObject Find(string name, int n = 1) {
		// Matches are counted in Engine.Objects order: roots first, each followed by its children.
		// An n of 0 or less skips nothing and acts as 1. Inactive objects are never counted.
		return Engine.Objects().Where(go => go.name == name && go.activeInHierarchy).Skip(n - 1).FirstOrDefault();
	}

	/// <summary>
	/// Raises pointer down, then pointer up, on the object's own components only; none of its
	/// parents get them. It then invokes a Button's onClick or, if there is no Button, flips a
	/// Toggle. It returns false only when no active object matches.
	/// </summary>
	public static bool Click(string name, int n = 1) {
		GameObject go = Find(name, n);
		if (go == null) {
			return false;
		}
		PointerEventData data = new PointerEventData();
		go.GetComponents<IPointerDownHandler>().ToList().ForEach(h => h.OnPointerDown(data));
		go.GetComponents<IPointerUpHandler>().ToList().ForEach(h => h.OnPointerUp(data));
		Button button = go.GetComponent<Button>();
		Toggle toggle = go.GetComponent<Toggle>();
		if (button != null) {
			button.onClick.Invoke();
		} else if (toggle != null) {
			toggle.isOn = !toggle.isOn;
		}
		return true;
	}

	/// <summary>
	/// Always takes the first active match. It fires begin, one drag and end in a row, all with a
	/// fresh event that carries no position.
	/// </summary>
	public static bool Drag(string name) {
		GameObject go = Find(name);
		if (go == null) {
			return false;
		}
		PointerEventData data = new PointerEventData();
		go.GetComponents<IBeginDragHandler>().ToList().ForEach(h => h.OnBeginDrag(data));
		go.GetComponents<IDragHandler>().ToList().ForEach(h => h.OnDrag(data));
		go.GetComponents<IEndDragHandler>().ToList().ForEach(h => h.OnEndDrag(data));
		return true;
	}

	// Each active object, indented by hierarchy, with what it shows.
	public static string Screen() {
		// Writes one line per object, with two spaces per ancestor. For example, a Label under a
		// root Canvas showing Play becomes the line  Label "Play" with two leading spaces.
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in Engine.Objects().Where(o => o.activeInHierarchy)) {
			for (Transform t = go.transform.parent; t != null; t = t.parent) {
				screen.Append("  ");
			}
			screen.Append(go.name);
			Text text = go.GetComponent<Text>();
			Slider slider = go.GetComponent<Slider>();
			Toggle toggle = go.GetComponent<Toggle>();
			Image image = go.GetComponent<Image>();
			// overrideSprite wins over sprite when both are set.
			Sprite sprite = image == null ? null : image.overrideSprite ?? image.sprite;
			if (go.GetComponent<Button>() != null) {
				screen.Append(" (button)");
			}
			if (text != null) {
				screen.Append(" \"" + text.text + "\"");
			}
			if (slider != null) {
				screen.Append(" [slider " + slider.value.ToString("0.0") + "/" + slider.maxValue + "]");
			}
			if (toggle != null) {
				screen.Append(toggle.isOn ? " [on]" : " [off]");
			}
			if (sprite != null) {
				screen.Append(" [image " + sprite.name + " " + sprite.texture.width + "x" + sprite.texture.height + "]");
			}
			if (image != null && image.color.a < 1) {
				screen.Append(" [alpha " + image.color.a.ToString("0.00") + "]");
			}
			if (image != null && image.material != null) {
				Color c = image.material.color;
				screen.Append(" [colour " + c.r.ToString("0.00") + " " + c.g.ToString("0.00") + " " + c.b.ToString("0.00") + "]");
			}
			screen.AppendLine();
		}
		return screen.ToString();
	}
}
