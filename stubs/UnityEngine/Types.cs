/*
 * Stand-in for the engine's value types, audio, animation, textures and Android bridge
 * (UnityEngine). Nothing is heard or drawn: each keeps the state a player would see or hear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine;
public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute
{
	public HeaderAttribute(string header) { }
}

public class WaitForSeconds
{
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class AudioClip : Object
{
	public float length;
}

public class AudioSource : Behaviour
{
	public AudioClip clip;
	public bool loop;
	public float pitch = 1;
	/// <summary>
	/// Nothing in this stub clears isPlaying when the clip's length has passed, while Unity stops a
	/// clip that does not loop at its end.
	/// </summary>
	public bool isPlaying, isPaused;

	public void Play() { isPlaying = true; isPaused = false; }
	public void Stop() { isPlaying = false; isPaused = false; }
	public void Pause() { isPaused |= isPlaying; isPlaying = false; }
	public void UnPause() { isPlaying |= isPaused; isPaused = false; }
}

public class Animation : Behaviour
{
	public string lastPlayed;
	public void Play() => lastPlayed = "default";
	public void Play(string animation) => lastPlayed = animation;
}

public enum TextureFormat { RGB24 }

// No renderer runs here: the screen read back is blank, and EncodeToPNG makes a real PNG of it.
public class Texture2D : Object
{
	readonly int width, height;
	public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
	public void ReadPixels(Rect source, int destX, int destY) { }
	public void Apply() { }

	public byte[] EncodeToPNG()
	{
		using var stream = new MemoryStream();
		new ImageWriter().WritePng(new byte[width * height * 3], width, height, ColorComponents.RedGreenBlue, stream);
		return stream.ToArray();
	}
}

// Stand-in of the Android bridge: records the calls made on an object; startActivity prints
// the intent it is handed.
public class AndroidJavaObject
{
	readonly string className;
	readonly List<string> calls = new List<string>();
	public AndroidJavaObject(string className, params object[] args) { this.className = className; }

	public T Call<T>(string methodName, params object[] args)
	{
		calls.Add(methodName + "(" + string.Join(", ", args) + ")");
		// The stub returns this object for any method, while Unity returns the Java method's
		// result.
		return (T)(object)this;
	}

	public void Call(string methodName, params object[] args)
	{
		calls.Add(methodName);
		if (methodName == "startActivity" && args[0] is AndroidJavaObject intent)
			Console.WriteLine("[Android] startActivity " + intent.className + " " + string.Join(" ", intent.calls));
	}

	public T GetStatic<T>(string fieldName) =>
		(T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(className + "." + fieldName));
}

public class AndroidJavaClass : AndroidJavaObject
{
	public AndroidJavaClass(string className) : base(className) { }
}
