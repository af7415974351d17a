using UnityEngine;

public class UnitAnimator : MonoBehaviour
{
    private Animator animator;
    private UnitBehaviour unit;
    private Vector3 unitDirection;

    void Awake()
    {
        animator = gameObject.GetComponent<Animator>();
        unit = gameObject.GetComponent<UnitBehaviour>();
    }

    // Update is called once per frame
    void Update()
    {
        // This is the offset from the unit to the cursor disc.
        unitDirection = new Vector3(unit.casting.cursorDisc.transform.position.x - transform.position.x, unit.casting.cursorDisc.transform.position.y - transform.position.y, unit.casting.cursorDisc.transform.position.z - transform.position.z);
        // The facing only follows the cursor while standing, so a walking unit keeps its last
        // facing.
        if (!unit.walking)
        {
            animator.SetFloat("Horizontal", unitDirection.x);
            animator.SetFloat("Vertical", unitDirection.y);
        }
        animator.SetBool("Moving", unit.walking);
    }
}
