// Stand-in for the NGUI interface kit (labels, sprites, sliders, buttons, event delegates, tweens);
// plain working replacement written from the game's calls, not NGUI's code.
// State that a prefab must keep is held in public fields, since Instantiate copies only public
// fields of classes outside UnityEngine.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int mDepth;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}

public class UILabel : UIWidget
{
    public string mText = "";
    public Color mGradientTop = Color.white;
    public Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }

    public Color gradientTop
    {
        get { return mGradientTop; }
        set { mGradientTop = value; }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { mGradientBottom = value; }
    }
}

public class UI2DSprite : UIWidget
{
}

public class UIProgressBar : MonoBehaviour
{
    public float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // The host clicks a button with SendMessage("OnClick") on its object.
    public void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // A target script and method name survive Instantiate (the copy calls its own copy).
    public MonoBehaviour target;
    public string methodName;

    [NonSerialized] private Callback callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        callback = call;
        if (call != null && call.Target is MonoBehaviour)
        {
            target = (MonoBehaviour)call.Target;
            methodName = call.Method.Name;
        }
    }

    public bool Execute()
    {
        if (!ReferenceEquals(target, null) && !string.IsNullOrEmpty(methodName))
        {
            if (target == null || !EngineCore.HasMethod(target, methodName))
                return false;
            EngineCore.CallByName(target, methodName);
            return true;
        }
        if (callback != null)
        {
            callback();
            return true;
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d != null)
                d.Execute();
        }
    }
}

public static class NGUITools
{
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        if (c == null)
            c = go.AddComponent<T>();
        return c;
    }

    // An enabled camera on an active object of that layer, else the main camera.
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera c in Camera.all)
        {
            if (c.IsUsable && c.gameObject.layer == layer)
                return c;
        }
        return Camera.main;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;

    public void ResetToBeginning()
    {
        factor = 0f;
    }

    void Update()
    {
        factor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (factor >= 1f)
        {
            factor = 1f;
            OnUpdate(1f);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(factor);
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
