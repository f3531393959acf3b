// Helpers the scene builders use to make, in code, the objects a scene file or prefab would hold.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    // A plain object under parent (world origin when parent is null).
    public static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    // An object with a component of type T added.
    public static T Obj<T>(string name, Transform parent = null, string tag = null) where T : Component
    {
        return Obj(name, parent, tag).AddComponent<T>();
    }

    // A UI object: carries a RectTransform in place of the Transform.
    public static GameObject UI(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    public static T UI<T>(string name, Transform parent = null, string tag = null) where T : Component
    {
        return UI(name, parent, tag).AddComponent<T>();
    }

    public static Canvas Canvas(string name, string tag = null)
    {
        var canvas = UI<Canvas>(name, null, tag);
        canvas.gameObject.AddComponent<CanvasScaler>();
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        return canvas;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = UI<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, string sprite = null)
    {
        var image = UI<Image>(name, parent);
        if (sprite != null) image.sprite = Resources.Load<Sprite>(sprite);
        return image;
    }

    // A button with an Image and a child Text named "Text"; onClick is wired when given.
    public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = null)
    {
        var button = UI<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        if (label != null) Text("Text", button.transform, label);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static Camera Camera(string name, string tag, Vector3 position)
    {
        var camera = Obj<Camera>(name, null, tag);
        camera.transform.position = position;
        return camera;
    }

    // A prefab: built outside the scene, registered under its Resources path when one is given.
    public static GameObject Prefab(string path, Func<GameObject> make)
    {
        GameObject go = null;
        Player.Build(() => go = Player.Prefab(make()));
        if (path != null) Player.RegisterPrefab(path, go);
        return go;
    }
}
