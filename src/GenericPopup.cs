using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generic popup
/// Shows a popup on the UI canvas with a title, a message and one button per label
/// </summary>
public class GenericPopup : MonoBehaviour
{
    private static GenericPopup _instance;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public static GenericPopup SharedInstance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Shows a new popup. A button's click calls its action with the popup's GameObject.
    /// </summary>
    public GenericPopup Create(string title, string message, string label1, Action<GameObject> action1, string label2, Action<GameObject> action2, string label3 = null, Action<GameObject> action3 = null)
    {
        GameObject popup = new GameObject(title);
        popup.transform.parent = transform;

        AddChild<Text>(popup, "Title").text = title;
        AddChild<Text>(popup, "Message").text = message;
        AddButton(popup, label1, action1);
        AddButton(popup, label2, action2);
        if (label3 != null)
        {
            AddButton(popup, label3, action3);
        }

        return popup.AddComponent<GenericPopup>();
    }

    void AddButton(GameObject popup, string label, Action<GameObject> action)
    {
        AddChild<Button>(popup, label).onClick.AddListener(() => action(popup));
    }

    T AddChild<T>(GameObject popup, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.parent = popup.transform;
        return child.AddComponent<T>();
    }
}
