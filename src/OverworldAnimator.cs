/*
 * Drives the overworld animator each frame: facing comes from the vector toward the cursor, and
 * the moving flag from the player's walking state.
 */
using UnityEngine;

public class OverworldAnimator : MonoBehaviour {

    private Animator animator;
    private OverworldPlayer player;
    [SerializeField]
    private Transform cursor;
    private Vector3 unitDirection;

    void Awake()
    {
        animator = this.gameObject.GetComponent<Animator>();
        player = this.gameObject.GetComponent<OverworldPlayer>(); 
    }

    // Update is called once per frame
    void Update () {
        // The raw offset to the cursor, not scaled to unit length, is what the animator receives.
        unitDirection = cursor.position - transform.position;

    	animator.SetFloat("Horizontal", this.unitDirection.x);
    	animator.SetFloat("Vertical", this.unitDirection.y);
        animator.SetBool("Moving", player.walking);
    }
}
