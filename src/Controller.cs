using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Base of the behaviours that read the player's input. Input is read only while enabled.
/// </summary>
public class Controller : MonoBehaviour
{
    static ControlScheme _scheme;
    /// <summary>
    /// Built once from the controls file, and shared by every controller and screen.
    /// </summary>
    public static ControlScheme scheme
    {
        get
        {
            if (_scheme == null)
                _scheme = new ControlScheme(XDocument.Parse(Resources.Load<TextAsset>("Controls").text));
            return _scheme;
        }
    }

    private bool listening;

    protected virtual void OnEnable() { listening = true; }

    protected virtual void OnDisable() { listening = false; }

    protected bool Pressed(InputCode code) { return listening && Input.GetKeyDown(scheme.Convert(code)); }
}
