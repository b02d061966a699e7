// Builder helpers shared by the scenes: objects, UI objects, texts, counters, buttons and inspector fields.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    // A new object holding component T, under parent when one is given.
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    // The same for a UI object (RectTransform first).
    public static T Ui<T>(string name, Transform parent = null) where T : Component
    {
        RectTransform rect = Add<RectTransform>(name, parent);
        return rect as T ?? rect.gameObject.AddComponent<T>();
    }

    // A root screen canvas holding component T.
    public static T Canvas<T>(string name) where T : Component
    {
        return Ui<Canvas>(name).gameObject.AddComponent<T>();
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        TextMeshProUGUI label = Ui<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    // A text whose number counts up to the value it is given.
    public static TextMeshProUGUI Counter(string name, Transform parent)
    {
        TextMeshProUGUI text = Text(name, parent, "");
        NumberCounterEffect counter = text.gameObject.AddComponent<NumberCounterEffect>();
        counter.textCounter = text;
        counter.counterCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        return text;
    }

    // A button (image and button, as the editor makes one) with the listener the inspector wires.
    public static Button Button(string name, Transform parent, UnityAction listener = null)
    {
        Button button = Ui<Image>(name, parent).gameObject.AddComponent<Button>();
        if (listener != null)
            button.onClick.AddListener(listener);
        return button;
    }

    // Sets a serialized private field, as the inspector does.
    public static void Field(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
