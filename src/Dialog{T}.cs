using UnityEngine;

// Extend from this to get singleton behaviour
public abstract class Dialog<T> : Dialog
    where T : Dialog<T>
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

    // Show the dialog if there is one in the scene, or create one then show it
    protected static void Open()
    {
        if (Instance == null)
        {
            MenuManager.Instance.CreateDialogInstance<T>();
        }
        else
        {
            Instance.gameObject.SetActive(true);
        }

        MenuManager.Instance.OpenDialog(Instance);
    }

    // Hide the dialog
    protected static void Close()
    {
        if (Instance == null)
            return;

        MenuManager.Instance.CloseDialog(Instance);
    }

    public override void OnBackPressed()
    {
        Close();
    }

    public override void OnDialogBecameVisible()
    {
        GlobalEventsTrigger.TriggerOnDialogOpened(this);
    }
}
