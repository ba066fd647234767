/*
 * Stand-in for the engine's UI, events and pointer interfaces (UnityEngine.UI,
 * UnityEngine.Events, UnityEngine.EventSystems): the state the widgets show, and their events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		protected List<Delegate> calls = new List<Delegate>();

		// A copy whose listeners call the clones of the objects they call, as a serialized event does.
		internal UnityEventBase Clone(Func<object, object> map)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy.calls = calls.Select(d => Remap(d, map)).ToList();
			return copy;
		}

		static Delegate Remap(Delegate d, Func<object, object> map)
		{
			var target = d.Target;
			if (target == null) return d;
			if (!(target is Object))
			{
				target = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(d.Target, null);
				foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(target, map(f.GetValue(target)));
			}
			else target = map(target);
			return Delegate.CreateDelegate(d.GetType(), target, d.Method);
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() => calls.ToList().ForEach(c => ((UnityAction)c)());
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0) => calls.ToList().ForEach(c => ((UnityAction<T0>)c)(arg0));
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		/// <summary>
		/// The stub stores any value as given, while Unity's setter clamps fillAmount to 0..1.
		/// </summary>
		public float fillAmount = 1;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		bool on = true;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		// Raises onValueChanged when the value changes, as the engine does.
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		/// <summary>
		/// The stub stores the value without moving any content, while Unity scrolls the view when
		/// it is set.
		/// </summary>
		public float verticalNormalizedPosition;
	}

	public class HorizontalLayoutGroup : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
