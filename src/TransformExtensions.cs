using UnityEngine;

/// <summary>
/// Transform helpers used across the scripts: child activation by name or index, child cleanup,
/// attaching and single-axis moves.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// Activates the child with the given name and deactivates the others; an empty name hides them
    /// all. Returns the activated child, or null.
    /// </summary>
    public static Transform SetChildActive(this Transform parent, string childName)
    {
        Transform active = null;
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            bool on = child.name == childName;
            child.gameObject.SetActive(on);
            if (on)
            {
                active = child;
            }
        }
        return active;
    }

    public static Transform SetChildActive(this Transform parent, int childIndex)
    {
        Transform active = null;
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            child.gameObject.SetActive(i == childIndex);
            if (i == childIndex)
            {
                active = child;
            }
        }
        return active;
    }

    public static void SetAllChildActive(this Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(true);
        }
    }

    public static void DestroyAllChild(this Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Parents child under parent. With resetLocal the child is placed at the parent's origin with
    /// no rotation and unit scale (UI and mounted parts); otherwise it keeps its world placement.
    /// </summary>
    public static void AttachChild(this Transform parent, Transform child, bool resetLocal = true)
    {
        child.parent = parent;
        if (resetLocal)
        {
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }
    }

    public static void SetX(this Transform t, float x)
    {
        Vector3 p = t.position;
        p.x = x;
        t.position = p;
    }

    public static void SetY(this Transform t, float y)
    {
        Vector3 p = t.position;
        p.y = y;
        t.position = p;
    }
}
