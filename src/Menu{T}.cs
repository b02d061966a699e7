using UnityEngine;

// Extend from this to get singleton behaviour
public abstract class Menu<T> : Menu
    where T : Menu<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        Instance = null;
    }

    // Show the menu if there is one in the scene, or create one then show it
    protected static void Open()
    {
        if (Instance == null)
        {
            MenuManager.Instance.CreateInstance<T>();
        }
        else
        {
            Instance.gameObject.SetActive(true);
        }

        MenuManager.Instance.OpenMenu(Instance);
    }

    // Hide the menu
    // All inheritors of this can just call Menu<T>.Close() directly
    protected static void Close()
    {
        if (Instance == null)
            return;

        MenuManager.Instance.CloseMenu(Instance);
    }

    public override void OnBackPressed()
    {
        // Default behaviour for pressing the Back button is to just close this menu.
        // Override to do other things
        Close();
    }

    public override void OnMenuBecameVisible()
    {
        GlobalEventsTrigger.TriggerOnMenuOpened(this);
    }

    public override void OnMenuBecameInvisible()
    {
    }
}
