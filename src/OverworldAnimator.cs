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
        // The facing direction is the unprojected offset to the cursor, so the animator gets its
        // distance as well as its direction.
        var target_direction = this.cursor.position;
        unitDirection = new Vector3((target_direction.x - this.transform.position.x), 
            (target_direction.y - this.transform.position.y), 
            (target_direction.z - this.transform.position.z));

    	animator.SetFloat("Horizontal", this.unitDirection.x);
    	animator.SetFloat("Vertical", this.unitDirection.y);
        var player_is_walking = player.walking; 
		animator.SetBool("Moving", player_is_walking); 
    }
}
