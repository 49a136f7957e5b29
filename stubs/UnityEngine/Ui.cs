// Stand-in for the game engine's UI (UnityEngine.UI): images, texts, buttons and toggles; each puts a RectTransform on its object.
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
}

public class Toggle : MonoBehaviour
{
	public bool isOn;
}
