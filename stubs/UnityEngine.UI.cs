// Stand-in for Unity's UI library (UnityEngine.UI), used so the game's scripts run outside Unity.
namespace UnityEngine.UI;

public class Graphic : Behaviour
{
    public Color color = Color.white;
}

public class Text : Graphic
{
    public string text = "";
}

public class Image : Graphic
{
    float fill = 1;
    RectTransform rect;
    public Sprite sprite;
    public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0, 1); }
    /// <summary>
    /// Holds only a sizeDelta and is not the element's transform, as it is in Unity.
    /// </summary>
    public RectTransform rectTransform => rect ??= new RectTransform();
    public void SetNativeSize()
    {
        if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.width, sprite.height);
    }
    internal override void OnCloned()
    {
        base.OnCloned();
        if (rect != null) rect = new RectTransform { sizeDelta = rect.sizeDelta };
    }
}

public class Selectable : Behaviour
{
    public bool interactable = true;
}

public class Button : Selectable { }
