/*
 * Stand-in for the game engine's object model (UnityEngine): Object, GameObject, components and
 * the transform hierarchy, with the engine's cloning, activation and destruction rules.
 * No engine runs here; example/ hosts the frames through EngineHost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine;
public class Object
{
	string objectName;
	internal bool destroyed;
	public virtual string name { get => objectName; set => objectName = value; }

	// A destroyed object compares equal to null, as in the engine.
	public static bool operator ==(Object a, Object b)
	{
		bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
		return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) => !(a == b);

	public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

	// Clones the whole hierarchy; references that point inside it are pointed at the clone.
	public static T Instantiate<T>(T original, Transform parent) where T : Object
	{
		var source = original as GameObject ?? ((Component)(Object)original).gameObject;
		var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		var copy = CloneTree(source, map);
		foreach (var pair in map.Where(p => p.Key is Component).ToList())
			CopyFields(pair.Key, pair.Value, map);
		copy.name = source.name + "(Clone)";
		copy.transform.SetParent(parent);
		if (parent == null) EngineHost.AddRoot(copy);
		EngineHost.Activate(copy);
		return (T)map[original];
	}

	static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
	{
		var copy = new GameObject(source.name, false) { tag = source.tag, activeSelfValue = source.activeSelfValue };
		map[source] = copy;
		foreach (var c in source.components)
			map[c] = c is Transform ? copy.transform : copy.AddComponentQuiet(c.GetType());
		foreach (var child in source.transform.children)
			CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
		return copy;
	}

	static void CopyFields(object from, object to, Dictionary<object, object> map)
	{
		// This stub copies every field not marked NonSerialized, private ones included, and a List
		// ends up shared with the original. The engine copies only serialized fields and gives the
		// clone its own lists.
		for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, MapValue(f.GetValue(from), map));
	}

	internal static object MapValue(object value, Dictionary<object, object> map)
	{
		switch (value)
		{
			case Object o: return map.TryGetValue(o, out var m) ? m : o;
			case Array a:
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
				return copy;
			case UnityEventBase e: return e.Clone(v => MapValue(v, map));
			default: return value;
		}
	}

	/// <summary>
	/// Destruction is immediate here, unlike the engine, which destroys objects at the end of the
	/// frame.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj is GameObject go)
		{
			go.transform.SetParent(null);
			EngineHost.RemoveRoot(go);
			EngineHost.DestroyTree(go);
		}
		obj.destroyed = true;
	}
}

public sealed class GameObject : Object
{
	internal readonly List<Component> components = new List<Component>();
	internal bool activeSelfValue = true;
	internal Scene scene;
	public string tag = "Untagged";
	public Transform transform { get; }

	public GameObject(string name) : this(name, true) { }

	internal GameObject(string name, bool inScene)
	{
		this.name = name;
		// Every object gets a RectTransform here, whereas the engine gives an object made with new
		// GameObject a plain Transform.
		transform = AddComponentQuiet(typeof(RectTransform)) as Transform;
		if (inScene) EngineHost.AddRoot(this);
	}

	internal Component AddComponentQuiet(Type type)
	{
		var c = (Component)Activator.CreateInstance(type);
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	public T AddComponent<T>() where T : Component
	{
		var c = (T)AddComponentQuiet(typeof(T));
		EngineHost.Activate(this);
		return c;
	}

	public bool activeSelf => activeSelfValue;
	public bool activeInHierarchy => activeSelfValue && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : scene != null && scene == EngineHost.activeScene);

	public void SetActive(bool value)
	{
		bool was = activeInHierarchy;
		activeSelfValue = value;
		if (!was && activeInHierarchy) EngineHost.Activate(this);
		if (was && !activeInHierarchy) EngineHost.Deactivate(this);
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
	public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

	// Self first, then the children depth first; inactive objects are left out.
	public T[] GetComponentsInChildren<T>() => Tree(this).Where(g => g.activeSelfValue).SelectMany(g => g.components.OfType<T>()).ToArray();

	internal static IEnumerable<GameObject> Tree(GameObject root, bool activeOnly = false)
	{
		if (activeOnly && !root.activeSelfValue) yield break;
		yield return root;
		foreach (var child in root.transform.children.ToList())
			foreach (var g in Tree(child.gameObject, activeOnly)) yield return g;
	}

	public static GameObject FindGameObjectWithTag(string tag) =>
		EngineHost.SceneObjects(true).FirstOrDefault(g => g.tag == tag);
}

public class Component : Object
{
	[NonSerialized] public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	[NonSerialized] internal bool awoken, started, onEnabled;

	public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine);

	public void Invoke(string methodName, float time) => EngineHost.StartRoutine(this, InvokeAfter(methodName, time), methodName);

	public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);

	IEnumerator InvokeAfter(string methodName, float time)
	{
		yield return new WaitForSeconds(time);
		EngineHost.Call(this, methodName);
	}
}

public class Coroutine { }

public class Transform : Component, IEnumerable
{
	[NonSerialized] internal Transform parentTransform;
	[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3(1, 1, 1);

	public Transform parent => parentTransform;
	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];

	public void SetParent(Transform newParent)
	{
		parentTransform?.children.Remove(this);
		parentTransform = newParent;
		// Leaving a parent does not make the object a root again, and the world position is not
		// kept. The engine's SetParent makes the object a root and keeps its world position.
		if (newParent == null) return;
		newParent.children.Add(this);
		EngineHost.RemoveRoot(gameObject);
	}

	internal Vector3 lossyScale
	{
		get
		{
			var s = parentTransform?.lossyScale ?? new Vector3(1, 1, 1);
			return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
		}
	}

	// Moves by a distance in world units, as the engine does for an unrotated object.
	public void Translate(float x, float y, float z)
	{
		var s = parentTransform?.lossyScale ?? new Vector3(1, 1, 1);
		localPosition += new Vector3(x / s.x, y / s.y, z / s.z);
	}

	public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class RectTransform : Transform
{
	public Vector2 sizeDelta = new Vector2(100, 100);

	// A child of a layout group is laid out at the group's full height.
	public Rect rect
	{
		get
		{
			float height = parentTransform != null && parentTransform.GetComponent<UI.HorizontalLayoutGroup>() != null
				? ((RectTransform)parentTransform).rect.height : sizeDelta.y;
			return new Rect(-sizeDelta.x / 2, -height / 2, sizeDelta.x, height);
		}
	}
}
