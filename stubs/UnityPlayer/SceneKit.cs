// Part of the stand-in for the Unity player: builds, in code, what Unity's scene files would hold.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneKit
{
    /// <summary>A UI object (RectTransform) under parent, or a root object when parent is null.</summary>
    public static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A world object (plain Transform) under parent.</summary>
    public static GameObject WorldObj(string name, GameObject parent = null, Sprite sprite = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (sprite != null) go.AddComponent<SpriteRenderer>().sprite = sprite;
        return go;
    }

    public static Text Txt(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, GameObject parent, Sprite sprite = null)
    {
        var i = Obj(name, parent).AddComponent<Image>();
        i.sprite = sprite ?? Blank(name);
        return i;
    }

    /// <summary>A button wired to onClick, as a designer wires it in the inspector.</summary>
    public static Button Btn(string name, GameObject parent, Action onClick)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>().sprite = Blank(name);
        var b = go.AddComponent<Button>();
        b.onClick.AddListener(() => onClick());
        return b;
    }

    /// <summary>An EventTrigger with pointer down and pointer up entries.</summary>
    public static EventTrigger Trigger(GameObject go, Action down, Action up)
    {
        var trigger = go.AddComponent<EventTrigger>();
        var downEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        downEntry.callback.AddListener(_ => down());
        var upEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        upEntry.callback.AddListener(_ => up());
        trigger.triggers.Add(downEntry);
        trigger.triggers.Add(upEntry);
        return trigger;
    }

    public static InputField Input(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<InputField>();
    }

    /// <summary>Sets anchors, pivot, position and size of a UI object (Unity's RectTransform model).</summary>
    public static GameObject Rect(GameObject go, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot, Vector2 pos, Vector2 size)
    {
        var rt = (RectTransform)go.transform;
        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
        rt.pivot = pivot;
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;
        return go;
    }

    /// <summary>A blank placeholder sprite named after what it shows (the art is missing).</summary>
    public static Sprite Blank(string name)
    {
        var sprite = Sprite.Create(new Texture2D(100, 100), new UnityEngine.Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>The screen's "UITranslationPool": the Texts under roots, those the translation manager knows by name.</summary>
    public static void TranslationPool(params GameObject[] roots)
    {
        var texts = new System.Collections.Generic.List<Text>();
        foreach (var root in roots) Collect(root.transform, texts);
        Obj("UITranslationPool").AddComponent<EinsteinTranslationElementsPool>().translationElements = texts.ToArray();
    }

    private static void Collect(Transform t, System.Collections.Generic.List<Text> texts)
    {
        var text = t.GetComponent<Text>();
        if (text != null) texts.Add(text);
        foreach (Transform child in t) Collect(child, texts);
    }
}
