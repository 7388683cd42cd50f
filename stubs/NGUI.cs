// Stand-in for NGUI, the game's UI kit: widgets that hold their values (labels, sprites, textures,
// inputs, popups, toggles, sliders, text lists, tables), EventDelegate callbacks, UICamera's last
// hit, and the alpha/scale tweens, which finish after their duration and call onFinished.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public readonly MonoBehaviour target;
    public readonly string methodName;
    /// <summary>The argument the scene sets, if any.</summary>
    public readonly object parameter;

    public EventDelegate(Callback callback) { this.callback = callback; }
    /// <summary>A call wired in a scene: METHOD (with the scene's argument, if any) on that one component.</summary>
    public EventDelegate(MonoBehaviour target, string methodName, object parameter = null) { this.target = target; this.methodName = methodName; this.parameter = parameter; }

    public void Execute()
    {
        if (callback != null) callback();
        else if (target && parameter != null) PlayerLoop.Call(target, methodName, parameter);
        else if (target) PlayerLoop.Call(target, methodName);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (var d in list) if (d.callback == callback) return d;
        var e = new EventDelegate(callback);
        list.Add(e);
        return e;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback) => list.RemoveAll(d => d.callback == callback) > 0;

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray()) d.Execute();
    }

    /// <summary>Runs a widget's callbacks with the widget as its class's "current".</summary>
    internal static void Notify<T>(ref T current, T sender, List<EventDelegate> list) where T : class
    {
        var before = current;
        current = sender;
        Execute(list);
        current = before;
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = "";
    public float fillAmount { get; set; } = 1;
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float current01;
    public float value
    {
        get => current01;
        set
        {
            var v = Mathf.Clamp01(value);
            if (v == current01) return;
            current01 = v;
            EventDelegate.Notify(ref current, this, onChange);
        }
    }
}

public class UISlider : UIProgressBar { }

/// <summary>A toggle: until its Start it takes a value silently; after that a change notifies onChange.</summary>
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool state, started;
    public bool value
    {
        get => state;
        set
        {
            if (state == value) return;
            state = value;
            if (started) EventDelegate.Notify(ref current, this, onChange);
        }
    }

    public void Start() => started = true;
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string selection = "";
    public string value
    {
        get => selection;
        set
        {
            if (selection == value) return;
            selection = value;
            EventDelegate.Notify(ref current, this, onChange);
        }
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public string value { get; set; } = "";

    /// <summary>What typing TEXT and pressing enter does.</summary>
    public void Type(string text)
    {
        value = text;
        EventDelegate.Notify(ref current, this, onChange);
        EventDelegate.Notify(ref current, this, onSubmit);
    }
}

public class UITextList : MonoBehaviour
{
    public readonly List<string> lines = new List<string>();
    public void Add(string text) => lines.Add(text);
}

/// <summary>A button: a click (UICamera's OnClick message) runs the calls the scene wired to onClick.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public void OnClick() => EventDelegate.Execute(onClick);
}

/// <summary>A button that shows (or hides) its target when clicked.</summary>
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;
    public void OnClick() { if (target != null) target.SetActive(state); }
}

public class UITable : MonoBehaviour
{
    public void Reposition() { }
}

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;
    public static RaycastHit lastHit;
}

/// <summary>Shared by the tweens: runs for duration seconds once enabled, then calls onFinished and disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float elapsed;

    protected abstract void Sample(float factor);

    public void OnEnable() => elapsed = 0;

    public void Update()
    {
        elapsed += Time.deltaTime;
        Sample(Mathf.Clamp01(duration <= 0 ? 1 : elapsed / duration));
        if (elapsed < duration) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;

    protected override void Sample(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget) widget.alpha = Mathf.Lerp(from, to, factor);
    }

    /// <summary>Fades the widget on go from its alpha now to alpha.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Begin<TweenAlpha>(go, duration);
        var widget = go.GetComponent<UIWidget>();
        tween.from = widget ? widget.alpha : 1;
        tween.to = alpha;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);

    protected override void Sample(float factor) => transform.localScale = from + (to - from) * factor;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}
