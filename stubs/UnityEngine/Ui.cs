// Stand-in for the game engine's UI (UnityEngine.UI): images, texts, buttons and toggles; each puts a RectTransform on its object.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
	public Color color = Color.white;
	public RectTransform rectTransform => (RectTransform)transform;
}

public class Image : Graphic
{
	public Sprite sprite;
}

public class Text : Graphic
{
	public string text;
}

public class Button : MonoBehaviour
{
	public bool interactable = true;
	public UnityEvent onClick = new UnityEvent();
}

public class Toggle : MonoBehaviour
{
	public bool isOn;
	public UnityEvent onValueChanged = new UnityEvent();
}

// What a scene file wires to a button or toggle: each call a public method of a script on the
// target (with an optional argument), or "SetActive" of the target itself; run in order.
public class UnityEvent
{
	List<(GameObject target, string method, object argument)> calls = new List<(GameObject, string, object)>();

	public void AddPersistentListener(GameObject target, string method, object argument = null) => calls.Add((target, method, argument));

	public void Invoke()
	{
		foreach (var (target, method, argument) in calls) {
			if (method == "SetActive") {
				target.SetActive((bool)argument);
				continue;
			}
			MonoBehaviour script = null;
			MethodInfo m = null;
			foreach (Component c in target.comps)
				if (c is MonoBehaviour s && s.Find(method, argument) is MethodInfo f && f.IsPublic && f.GetParameters().Length == (argument == null ? 0 : 1)) {
					script = s;
					m = f;
					break;
				}
			if (m == null)
				Debug.LogError("Missing method " + method + " on " + target.name);
			else
				script.Run(m, argument);
		}
	}
}
