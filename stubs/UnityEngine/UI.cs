// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: the UI
// components, events and pointer handlers the scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {
		internal UnityEventBase Copy() {
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			// Listeners added with AddListener are copied too, so an instantiated object keeps
			// them, unlike Unity, which copies only persistent listeners.
			copy.CopyListeners();
			return copy;
		}

		internal abstract void CopyListeners();
	}

	public class UnityEvent : UnityEventBase {
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}

		internal override void CopyListeners() {
			listeners = new List<UnityAction>(listeners);
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) {
			listeners.Add(call);
		}

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in listeners.ToArray()) {
				call(arg0);
			}
		}

		internal override void CopyListeners() {
			listeners = new List<UnityAction<T0>>(listeners);
		}
	}
}

namespace UnityEngine.EventSystems {

	public class PointerEventData {
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler {
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler {
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IBeginDragHandler {
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler {
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler {
		void OnEndDrag(PointerEventData eventData);
	}
}

namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text = string.Empty;
		public Font font;
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Sprite overrideSprite;
		public Color color = Color.white;
		public Material material;
	}

	public class Button : MonoBehaviour {
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : MonoBehaviour {
		public class ToggleEvent : UnityEvent<bool> {
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool value = true;

		public bool isOn {
			get { return value; }
			set {
				if (this.value != value) {
					this.value = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public class Slider : MonoBehaviour {
		public float maxValue = 1.0f;
		/// <summary>
		/// Nothing clamps value to maxValue or raises an event here, unlike Unity's Slider.
		/// </summary>
		public float value;
	}
}
