/*
 * Serializable value type that stores a scene's name, path and build index in private serialized
 * fields, exposed as read-only properties because every setter is private. isInBuild counts any
 * non-negative build index as included, so a negative index marks a scene left out of build
 * settings.
 */
using UnityEngine;

[System.Serializable]
public struct SceneReference
{
    [SerializeField] private string m_Name;
    [SerializeField] private string m_Path;
    [SerializeField] private int m_BuildIndex;

    /// <summary>
    /// Core scene name
    /// </summary>
    public string name { get { return m_Name; } private set { m_Name = value; } }

    /// <summary>
    /// Path to this scene is relative to project folder
    /// </summary>
    public string path { get { return m_Path; } private set { m_Path = value; } }

    /// <summary>
    /// Index of the scene in the build settings
    /// </summary>
    public int buildIndex { get { return m_BuildIndex; } private set { m_BuildIndex = value; } }

    /// <summary>
    /// Is this scene included in the build settings?
    /// </summary>
    public bool isInBuild { get { return buildIndex >= 0; } }
}
