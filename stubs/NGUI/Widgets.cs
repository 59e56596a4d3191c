// Stand-in for NGUI's widgets: labels, sprites, textures, inputs, grids, scroll views, panels
// and progress bars. They keep the state the game sets and reads; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1;
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ResizeFreely }

    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize = 20;
    public Color effectColor = Color.black;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public Overflow overflowMethod;

    /// <summary>The printed size: one character is fontSize wide, a line fontSize high.</summary>
    public Vector2 localSize
    {
        get
        {
            string[] lines = mText.Split('\n');
            float w = lines.Max(l => l.Length) * fontSize;
            // NGUI measures the font's glyphs, while this stub counts characters. For example,
            // eight characters at fontSize 20 give w 160, which is over width 100, so the size is
            // (100, 20 × ceil(1.6) × 1) = (100, 40).
            if (overflowMethod != Overflow.ResizeFreely && w > width) return new Vector2(width, fontSize * (float)Math.Ceiling(w / width) * lines.Length);
            return new Vector2(w, fontSize * lines.Length);
        }
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount = 1;
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";
    /// <summary>
    /// The body is empty in this stub, unlike NGUI, which resizes the sprite to its atlas image's
    /// pixel size.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    public Vector2 clipOffset;
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIProgressBar : UIWidgetContainer
{
    public float value;
}

public class UIInput : MonoBehaviour
{
    public enum Validation { None, Integer }

    public UILabel label;
    public string defaultText = "";
    public int characterLimit;
    public Validation validation = Validation.None;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [SerializeField] string mValue = "";

    public static UIInput current;

    /// <summary>Setting a new value drops the characters validation refuses and runs onChange, as NGUI does.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            value = Validate(value ?? "");
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (value == mValue) return;
            mValue = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    /// <summary>Integer keeps digits, and '-' only as the first character.</summary>
    string Validate(string text)
    {
        if (validation == Validation.None) return text;
        StringBuilder sb = new StringBuilder(text.Length);
        foreach (char ch in text)
            if ((ch >= '0' && ch <= '9') || (ch == '-' && sb.Length == 0)) sb.Append(ch);
        return sb.ToString();
    }
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200;
    public float cellHeight = 200;
    public bool hideInactive;

    /// <summary>The children in grid order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0, pos = maxPerLine > 0 ? i % maxPerLine : i;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(pos * cellWidth, -line * cellHeight, 0)
                : new Vector3(line * cellWidth, -pos * cellHeight, 0);
            list[i].SetSiblingIndex(i);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
        // This stub only zeroes the panel's clip offset, unlike NGUI, which also moves the panel
        // back to the start of its content.
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = Vector2.zero;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;
}

public static class NGUITools
{
    /// <summary>Instantiates prefab under parent, reset to the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            // Unlike NGUI's AddChild, this stub does not reset localRotation to identity, so the
            // clone keeps the prefab's rotation.
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponentInParent<T>();
    }
}
