// Helpers the scene builders use to make objects as a scene holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Kit
{
    public const string PanelTag = "Panel";

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>A menu panel: shown by "show" while it is active.</summary>
    public static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        var go = Obj(name, parent, active);
        go.tag = PanelTag;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    public static T Child<T>(string name, GameObject parent, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        var label = Child<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button: an object with a collider, as NGUI's buttons have.</summary>
    public static GameObject Button(string name, GameObject parent, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<Collider>();
        return go;
    }

    /// <summary>A button whose click runs METHOD (with ARG where the scene sets one) on that one component.</summary>
    public static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, object arg = null, bool active = true) =>
        OnClick(Button(name, parent, active), target, method, arg);

    /// <summary>Wires a click of the button to METHOD(ARG) on target, as its UIButton's onClick holds it.</summary>
    public static GameObject OnClick(GameObject button, MonoBehaviour target, string method, object arg = null)
    {
        var ui = button.GetComponent<UIButton>() ?? button.AddComponent<UIButton>();
        ui.onClick.Add(new EventDelegate(target, method, arg));
        return button;
    }

    /// <summary>A button whose click shows (or hides) the target.</summary>
    public static GameObject Activates(string name, GameObject parent, GameObject target, bool state = true)
    {
        var go = Button(name, parent);
        var activate = go.AddComponent<UIButtonActivate>();
        activate.target = target;
        activate.state = state;
        return go;
    }

    public static GameObject Prefab(GameObject go) => PlayerLoop.Asset(go);

    public static T[] Blank<T>(int count, string name) where T : UnityEngine.Object, new() =>
        Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();

    public static void Wire(List<EventDelegate> list, MonoBehaviour target, string method) => list.Add(new EventDelegate(target, method));

    static readonly Type[] widgets = { typeof(UILabel), typeof(UISprite), typeof(UITexture), typeof(UISlider), typeof(UIProgressBar), typeof(UIToggle), typeof(UIPopupList), typeof(UIInput), typeof(UITextList), typeof(UITable), typeof(Camera), typeof(AudioListener), typeof(ParticleSystem) };

    /// <summary>
    /// Fills a component's unset UI fields as the scene would: a GameObject field gets a hidden
    /// panel of that name, a widget field an object of that name with the widget, a Transform an
    /// empty object, a Material a new material; arrays of widgets get count entries.
    /// </summary>
    public static T Fill<T>(T c, GameObject parent, int count = 4) where T : Component
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) is object v && !(v is Array a && a.Length == 0)) continue;
            var t = f.FieldType;
            if (t == typeof(GameObject)) f.SetValue(c, Panel(f.Name, parent));
            else if (t == typeof(Transform)) f.SetValue(c, Obj(f.Name, parent).transform);
            else if (t == typeof(Material)) f.SetValue(c, new Material { name = f.Name });
            else if (widgets.Contains(t)) f.SetValue(c, Obj(f.Name, parent).AddComponent(t));
            else if (t.IsArray && widgets.Contains(t.GetElementType()))
            {
                var arr = Array.CreateInstance(t.GetElementType(), count);
                for (int i = 0; i < count; i++) arr.SetValue(Obj(f.Name + i, parent).AddComponent(t.GetElementType()), i);
                f.SetValue(c, arr);
            }
            else if (t == typeof(GameObject[]))
                f.SetValue(c, Enumerable.Range(0, count).Select(i => Panel(f.Name + i, parent)).ToArray());
            else if (t == typeof(Texture[]) || t == typeof(Texture2D[]))
                f.SetValue(c, typeof(Texture2D[]) == t ? Blank<Texture2D>(count, f.Name) : (Array)Blank<Texture2D>(count, f.Name).Cast<Texture>().ToArray());
        }
        return c;
    }
}
