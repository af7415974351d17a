// Stand-in for the Unity engine's UI, events, scene management and TextMesh Pro: each widget keeps
// the state the scripts set; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Named by a script's using directive only.</summary>
    public static class SceneManager { }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
