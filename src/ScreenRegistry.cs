using UnityEngine;

public class ScreenRegistry : MonoBehaviour
{
    Screen[] screens;

    public T Get<T>() where T : Screen
    {
        foreach (Screen screen in screens)
            if (screen is T) return (T)screen;
        return null;
    }

    public void Show<T>() where T : Screen { Get<T>().gameObject.SetActive(true); }
    public void Hide<T>() where T : Screen { Get<T>().gameObject.SetActive(false); }

    void Awake()
    {
        screens = GetComponentsInChildren<Screen>();
    }

    /// <summary>
    /// Every screen has run its Awake by now; none shows until asked.
    /// </summary>
    void Start()
    {
        foreach (Screen screen in screens)
            screen.gameObject.SetActive(false);
    }
}
