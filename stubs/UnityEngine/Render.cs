// Stand-in for the game engine (UnityEngine): rendering, sound and animation kept as state the host can print.
using System.Collections.Generic;

namespace UnityEngine;

public class Texture : Object { }
public class Texture2D : Texture { }
public class Sprite : Object { }
public class MeshFilter : Component { }

public class Material : Object
{
	public Color color = Color.white;
	public Texture mainTexture;
	public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
}

// The material assigned is shared (no per-renderer copy).
public class Renderer : Component
{
	public bool enabled = true;
	public Material material;
	internal bool seen;
}

public class MeshRenderer : Renderer { }

public class SpriteRenderer : Renderer
{
	public Color color = Color.white;
	public Sprite sprite;
}

public class AudioClip : Object
{
	public float length { get; internal set; }
	public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
		new AudioClip { name = name, length = (float)lengthSamples / frequency };
}

// Plays for the clip's length of game time; without a clip, only in the frame it was started.
public class AudioSource : Behaviour
{
	public AudioClip clip;
	public float pitch = 1;
	public bool playOnAwake = true;
	bool play;
	int frame;
	double end;

	public void Play()
	{
		play = true;
		frame = Time.frameCount;
		end = Time.t + (clip ? clip.length : 0);
	}

	public void Pause() => play = false;
	public bool isPlaying => play && (Time.frameCount == frame || Time.t + 1e-5 < end);
}

public class Animator : Behaviour
{
	public Dictionary<string, bool> flags = new Dictionary<string, bool>();	// for the host to print
	public void SetBool(string name, bool value) => flags[name] = value;
	public static int StringToHash(string name)
	{
		int h = 0;
		foreach (char c in name) h = h * 31 + c;
		return h;
	}
}
