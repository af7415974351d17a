using UnityEngine;

/// <summary>
/// The player outside battle: the cursor follows the mouse and ACTION walks to it.
/// </summary>
[RequireComponent(typeof(CircleCollider2D))]
public class OverworldPlayer : Controller
{
    [SerializeField] private Transform cursor;
    [SerializeField] private float speed;
    private Camera camera;
    private Vector3 destination;

    private bool _walking;
    public bool walking { get { return _walking; } }

    private void Awake()
    {
        camera = Camera.main;
    }

    /// <summary>
    /// A walk ends when the player is deactivated; it does not go on when the player comes back.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        _walking = false;
    }

    private void Update()
    {
        Vector3 mousePos = camera.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        cursor.position = mousePos;

        if (Pressed(InputCode.ACTION))
        {
            destination = mousePos;
            _walking = true;
        }

        if (_walking)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            _walking = transform.position != destination;
        }
    }
}
