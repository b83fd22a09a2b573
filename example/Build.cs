// Small helpers the scene builders use to make objects the way a scene file would hold them.
using UnityEngine;

public static class Build
{
    public static GameObject Child(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    public static T Child<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    public static UILabel Label(Transform parent, string name, bool active = true)
    {
        return Child<UILabel>(parent, name, active);
    }

    public static UISlider Slider(Transform parent, string name)
    {
        return Child<UISlider>(parent, name);
    }

    public static BoxCollider2D Box(GameObject go, float w, float h, float cx, float cy, bool trigger)
    {
        BoxCollider2D c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.center = new Vector2(cx, cy);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// A button whose click runs the given callback (NGUI's onClick list).
    /// </summary>
    public static UIButton Button(Transform parent, string name, EventDelegate.Callback onClick)
    {
        UIButton b = Child<UIButton>(parent, name);
        if (onClick != null)
            b.onClick.Add(new EventDelegate(onClick));
        return b;
    }
}
