/*
 * Keeps the scene's menus and dialogs on two stacks whose last element is the top. Start opens
 * every active Menu in the manager's hierarchy, while CreateInstance and CreateDialogInstance only
 * instantiate and activate a prefab under the manager. OpenMenu and CloseMenu hide and reshow the
 * menus below any menu that disables those underneath. Escape goes to the top dialog, or else to
 * the top menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    [Tooltip("Menu prefabs that can be opened in this scene")]
    public List<Menu> menuPrefabs = new List<Menu>();

    [Tooltip("Dialog prefabs that can be opened in this scene")]
    public List<Dialog> dialogPrefabs = new List<Dialog>();

    /// <summary>
    /// Opening order with the top last; OpenMenu removes before adding, so a menu is listed at most
    /// once.
    /// </summary>
    private readonly List<Menu> menuStack = new List<Menu>();
    private readonly List<Dialog> dialogStack = new List<Dialog>();

    public static MenuManager Instance { get; private set; }

    private void Awake()
    {
        // A later Awake replaces the instance; OnDestroy clears it only if it is still this one.
        Instance = this;
    }

    // The menus the scene holds open with it
    private void Start()
    {
        foreach (var menu in GetComponentsInChildren<Menu>())
            OpenMenu(menu);
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void CreateInstance<T>() where T : Menu
    {
        // Takes the first prefab whose type is T or derives from it; with none, prefab is null and
        // the next line throws.
        var prefab = menuPrefabs.Find(menu => menu is T);
        Instantiate(prefab.gameObject, transform).SetActive(true);
    }

    public void CreateDialogInstance<T>() where T : Dialog
    {
        var prefab = dialogPrefabs.Find(dialog => dialog is T);
        Instantiate(prefab.gameObject, transform).SetActive(true);
    }

    public void OpenMenu(Menu instance)
    {
        menuStack.Remove(instance);

        // Hide the menus underneath, down to the first one that already hides those below it
        if (instance.DisableMenusUnderneath)
        {
            // Example: stack A, B, C with only A hiding those below; opening D, which also hides
            // them, deactivates C, B and A, then stops, because the menus under A are already
            // hidden.
            for (int i = menuStack.Count - 1; i >= 0; i--)
            {
                var menu = menuStack[i];
                if (menu.gameObject.activeSelf)
                {
                    menu.gameObject.SetActive(false);
                    menu.OnMenuBecameInvisible();
                }
                if (menu.DisableMenusUnderneath)
                    break;
            }
        }

        menuStack.Add(instance);
        instance.transform.SetAsLastSibling();
        instance.OnMenuBecameVisible();
    }

    public void CloseMenu(Menu instance)
    {
        // Checked before Remove, since only the top menu reshows the ones below it.
        bool wasOnTop = menuStack.Count > 0 && menuStack[menuStack.Count - 1] == instance;
        menuStack.Remove(instance);

        instance.OnMenuBecameInvisible();
        if (instance.DestroyWhenClosed)
            Destroy(instance.gameObject);
        else
            instance.gameObject.SetActive(false);

        // Show again the menus that this one was hiding
        if (wasOnTop && instance.DisableMenusUnderneath)
        {
            for (int i = menuStack.Count - 1; i >= 0; i--)
            {
                var menu = menuStack[i];
                menu.gameObject.SetActive(true);
                menu.OnMenuBecameVisible();
                if (menu.DisableMenusUnderneath)
                    break;
            }
        }
    }

    public void OpenDialog(Dialog instance)
    {
        dialogStack.Remove(instance);
        dialogStack.Add(instance);
        instance.transform.SetAsLastSibling();
        instance.OnDialogBecameVisible();
    }

    public void CloseDialog(Dialog instance)
    {
        dialogStack.Remove(instance);

        if (instance.DestroyWhenClosed)
            Destroy(instance.gameObject);
        else
            instance.gameObject.SetActive(false);
    }

    private void Update()
    {
        // On Android the back button sends Escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Dialogs take the back press first.
            if (dialogStack.Count > 0)
                dialogStack[dialogStack.Count - 1].OnBackPressed();
            else if (menuStack.Count > 0)
                menuStack[menuStack.Count - 1].OnBackPressed();
        }
    }
}
