// Stands in for the phone: its screen, the finger on it, and time going by.
using System.Text;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Phone
{
    public static void Run(float seconds)
    {
        EngineLoop.Run(seconds);
    }

    // Clicks the active button whose object has this name; false when there is none.
    // What a listener throws is logged, as the engine does.
    public static bool Click(string name)
    {
        foreach (Button button in Object.FindObjectsOfType<Button>())
        {
            if (button.name == name && button.isActiveAndEnabled && button.IsInteractable())
            {
                try
                {
                    button.Press();
                }
                catch (System.Exception e)
                {
                    EngineLoop.Exceptions.Add(e);
                    Debug.LogException(e);
                }
                return true;
            }
        }
        return false;
    }

    // A tap: a finger held a moment at a screen point (pixels from the bottom left).
    public static void Tap(float x, float y)
    {
        EasyTouch.Touch(new Vector2(x, y), 0.1f);
    }

    // A drag: a finger put down at one screen point, moved to another over half a second and lifted there.
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        EasyTouch.Drag(new Vector2(x1, y1), new Vector2(x2, y2), 0.5f);
    }

    // The back key (Android sends Escape): pressed, then two frames go by, the one it is down in and the one it is up in.
    public static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Run(2f / 60f);
    }

    // The active scene, then every active object as a tree with its button mark and text.
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null)
                Print(t, 1, screen);
        }
        return screen.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder screen)
    {
        if (!t.gameObject.activeSelf)
            return;
        screen.Append(' ', depth * 2).Append(t.name);
        Button button = t.GetComponent<Button>();
        if (button != null && button.enabled)
            screen.Append(" [button]");
        TMP_Text tmp = t.GetComponent<TMP_Text>();
        if (tmp != null && tmp.enabled)
            screen.Append(" \"").Append(tmp.text).Append('"');
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled)
            screen.Append(" \"").Append(text.text).Append('"');
        screen.Append('\n');
        foreach (Transform child in t)
            Print(child, depth + 1, screen);
    }
}
