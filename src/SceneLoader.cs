/*
 * Switches scenes while holding one static Intent that the next scene can read back through
 * GetExtras. Each Load overload first drops the previous Intent unless told to keep it, then
 * routes the load through LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneLoader
{
    /// Extra params
    static Intent intent;

    public static void Load(string sceneName, bool clearExistIntent = true)
    {
        if (clearExistIntent) { Clear(); }
        LoadScene(sceneName);
    }

    public static void Load(Intent intent, bool clearExistIntent = true)
    {
        if (clearExistIntent) { Clear(); }
        SceneLoader.intent = intent;
        LoadScene(intent.SceneName);
    }

    public static void Load(string sceneName, string paramKey, string paramValue, bool clearExistIntent = true)
    {
        if (clearExistIntent) { Clear(); }

        // Builds a fresh Intent holding one key-value pair, which replaces any Intent kept by
        // clearExistIntent false.
        intent = new Intent(sceneName);
        intent.PutExtra(paramKey, paramValue);
        LoadScene(sceneName);
    }

    /// <summary>
    /// Hands the scene name to the LoadingController instance when one exists, otherwise loads it
    /// directly through SceneManager.
    /// </summary>
    static void LoadScene(string sceneName)
    {
        if (LoadingController.instance != null)
        {
            LoadingController.instance.Loading(sceneName);
            return;
        }
        SceneManager.LoadScene(sceneName);
    }

    public static Intent GetExtras()
    {
        return intent;
    }

    public static void PutExtras(Intent intent)
    {
        SceneLoader.intent = intent;
    }

    static void Clear()
    {
        intent = null;
    }
}
