// Stand-in for Unity's UI package (UnityEngine.UI): the components' state, with no drawing or layout.
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Button : Component
{
    public bool interactable = true;
    public UnityEvent onClick = new UnityEvent();

    public bool IsInteractable() => interactable;
}

public class Image : Component
{
    public Sprite sprite;
}

public class RawImage : Component
{
    public Texture texture;
}

public class Slider : Component
{
    public float value;
}

public class ScrollRect : Component
{
    public Vector2 velocity;
}

public class VerticalLayoutGroup : Component
{
    public void CalculateLayoutInputVertical()
    {
    }
}

public static class LayoutRebuilder
{
    /// <summary>
    /// This does nothing here, while Unity's rebuilds the layout under the root at once.
    /// </summary>
    public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
    {
    }
}
