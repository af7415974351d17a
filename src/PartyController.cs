/*
 * Lets the player command a party in battle: keys cycle the selected unit and its action, the
 * mouse places the cast cursor, and the action key casts. Awake collects the UnitBehaviours of
 * partyMembers. Start looks up the screens, sets primed, then deactivates the object, so the party
 * only appears once this controller is enabled again. OnEnable activates the units and shows the
 * party, inventory and fade screens bound to the selected unit, and OnDisable deactivates the
 * units and hides those screens. endgameDisable hides the screens but leaves the units active,
 * with their behaviour and casting disabled.
 */
using UnityEngine;

public class PartyController : Controller
{   
    [SerializeField] private GameObject[] partyMembers;
    private Camera camera;
    public UnitBehaviour[] _units;
    public UnitBehaviour[] units {
        get { return _units; }
    }
    public int _index;
    public int index {
        get { return _index; }
    }
    private UnitBehaviour _unit {
        get { return _units[_index]; }
    }
    public UnitBehaviour unit { 
        get { return _unit; }
    }
    private ScreenRegistry screenRegistry;
    private PartyScreen partyScreen;
    private InventoryScreen inventoryScreen;
    private FadeScreen fadeScreen;



    private AudioSource menuSounds;
    [SerializeField] private AudioClip selectSound;

    private bool primed;

    private void Transition(int step) {
        // Deselects and hides the old unit before moving the index, so only one unit is selected
        // and showing its cursor.
        _unit.selected = false;
        _unit.casting.Hide();
        _index += step;
        // Wraps around the party: with 3 units, index 2 plus 1 gives 3 % 3 = 0, and index 0 minus
        // 1 gives 3 + -1 = 2.
        _index = (_index >= 0) ? _index % _units.Length : _units.Length + _index;
        _unit.selected = true;
        _unit.casting.Show();

        // Points the inventory screen at the newly selected unit.
        inventoryScreen.Bind(_unit.inventory);
    }

    private void Awake() {

        menuSounds = GetComponent<AudioSource>();
        menuSounds.clip = selectSound;

        camera = Camera.main;
        _units = new UnitBehaviour[partyMembers.Length];
        for (int i = 0; i < _units.Length; i++) {
            _units[i] = partyMembers[i].GetComponent<UnitBehaviour>();
        }
    }

    private void Start() {
        screenRegistry = FindObjectOfType<ScreenRegistry>();
        partyScreen = screenRegistry.Get<PartyScreen>();
        inventoryScreen = screenRegistry.Get<InventoryScreen>();
        fadeScreen = screenRegistry.Get<FadeScreen>();

        // Set before the deactivation below, so the OnDisable it triggers gets past its guard,
        // deactivates the units and hides the screens.
        primed = true;

        // Node: Activate the player controller to bring the 
        // party screen into view :)
        gameObject.SetActive(false);
    }

    protected override void OnEnable() {
        base.OnEnable();

        // Nothing to do until Start has set up the screens
		if(!primed) {
            // Unity calls OnEnable before Start, when the screen fields are still unset.
            return;
        }

        // Every unit is activated but has its cursor hidden, so only the selected unit shows one.
        foreach(var unit in _units) {
            unit.gameObject.SetActive(true);
            unit.casting.Hide();
        }

        _unit.selected = true;
        _unit.casting.Show();

        partyScreen.Bind(this);
        screenRegistry.Show<PartyScreen>();

        inventoryScreen.Bind(_unit.inventory);

        screenRegistry.Show<FadeScreen>();
    }

    protected override void OnDisable() {
        base.OnDisable();

        if (!primed) {
            return;
        }

        foreach (var unit in _units) {
            unit.gameObject.SetActive(false);
        }
        
        screenRegistry.Hide<PartyScreen>();
        screenRegistry.Hide<InventoryScreen>();
        screenRegistry.Hide<FadeScreen>();
    }
    
    public void endgameDisable() {
        // Runs the base disable logic without deactivating this object.
        base.OnDisable();

        if (!primed) {
            return;
        }

        foreach (var unit in _units) {
            // Units stay visible but stop acting.
            unit.casting.enabled = false;
            unit.enabled = false;
        }
        
        screenRegistry.Hide<PartyScreen>();
        screenRegistry.Hide<InventoryScreen>();
        screenRegistry.Hide<FadeScreen>();
    }

    private void Update() {
        if (!primed) {
            return;
        }

        // Allows the user to select which unit to control
        if (Pressed(InputCode.NEXT)) {
            Transition(1);
            // Plays selectSound, which Awake set as the clip.
            menuSounds.Play();
        }
        else if (Pressed(InputCode.LAST)) {
            Transition(-1);
            menuSounds.Play();
        }

        // A dead selected unit can still be switched away from, but cannot act.
        if (_unit.alive) {
            if (Pressed(InputCode.FORWARD)) {
                _unit.casting.Transition(1);
                menuSounds.Play();
            }
            else if (Pressed(InputCode.BACK)) {
                _unit.casting.Transition(-1);
                menuSounds.Play();
            }
            
            if (Pressed(InputCode.BAG)) {
                screenRegistry.Show<InventoryScreen>();
                menuSounds.Play();
            }

            Vector3 mousePos = camera.ScreenToWorldPoint(Input.mousePosition);
            // Zeroing z keeps the cursor on the 2D play plane instead of at the camera's depth.
            mousePos.z = 0;

            _unit.casting.MoveCursor(mousePos);

            if (Pressed(InputCode.ACTION)) {
                _unit.casting.Cast();
            }
        }
        else _unit.casting.Hide();
    }
}
