using UnityEngine;

/// <summary>
/// Base of the screens that ScreenRegistry shows and hides.
/// </summary>
public class Screen : MonoBehaviour
{
    protected bool Pressed(InputCode code) { return Input.GetKeyDown(Controller.scheme.Convert(code)); }
}
