/*
 * Each frame gives the Animator the vector from the unit to its casting cursor as facing, and
 * whether the unit is walking.
 */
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
        unitDirection = unit.casting.cursorDisc.transform.position - transform.position;
        // Facing updates only while standing, so a walk keeps its facing until it ends.
        if (!unit.walking)
        {
            animator.SetFloat("Horizontal", unitDirection.x);
            animator.SetFloat("Vertical", unitDirection.y);
        }
        animator.SetBool("Moving", unit.walking);
    }
}
