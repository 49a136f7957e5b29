using UnityEngine;
using UnityEngine.UI;

// Helpers for building the scenes in code: what a scene file would hold.
static class Build
{
	// An object under parent (or a root), at a local position.
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A UI object (with a RectTransform) under parent.
	public static GameObject Ui(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	// A call the scene wires to a button's onClick (a toggle's onValueChanged): a public method of a
	// script on target with an optional argument, or "SetActive" of target.
	public static GameObject Wire(GameObject widget, GameObject target, string method, object argument = null)
	{
		Button b = widget.GetComponent<Button>();
		(b != null ? b.onClick : widget.GetComponent<Toggle>().onValueChanged).AddPersistentListener(target, method, argument);
		return widget;
	}

	public static GameObject Canvas() { return new GameObject("Canvas", typeof(RectTransform)); }

	// The object the scripts find by the tag MAIN.
	public static GameObject MainObj()
	{
		GameObject main = Obj("MAIN");
		main.tag = "MAIN";
		return main;
	}

	// A button and what its onClick sends to target (none without a method).
	public static GameObject Btn(string name, GameObject parent, string sprite, GameObject target = null, string method = null, object argument = null, bool active = true)
	{
		GameObject b = Img(name, parent, sprite, active).gameObject;
		b.AddComponent<Button>();
		return method == null ? b : Wire(b, target, method, argument);
	}

	public static GameObject Kid(GameObject parent, string name) { return parent.transform.FindChild(name).gameObject; }

	// A box collider of the given size on go.
	public static Collider Box(GameObject go, float size = 1f, bool trigger = false)
	{
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(size, size, size);
		c.isTrigger = trigger;
		return c;
	}

	public static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		Text t = Ui(name, parent, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Img(string name, GameObject parent, string sprite = null, bool active = true)
	{
		Image i = Ui(name, parent, active).AddComponent<Image>();
		if (sprite != null)
			i.sprite = Sprite(sprite);
		return i;
	}

	// A mesh with a named material, shown or hidden.
	public static MeshRenderer Mesh(GameObject go, string material, bool shown = true)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.material = Mat(material);
		r.enabled = shown;
		return r;
	}

	public static Material Mat(string name) { return new Material { name = name }; }
	public static Sprite Sprite(string name) { return new Sprite { name = name }; }
	public static Texture2D Tex(string name) { return new Texture2D { name = name }; }
	public static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }
}
