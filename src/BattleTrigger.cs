/*
 * Sets the parent Referee's inBattleTrigger by whether the entering object is named
 * OverworldPlayer, then disables this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision) {
        GetComponentInParent<Referee>().inBattleTrigger = collision.gameObject.name == "OverworldPlayer";
        gameObject.SetActive(false);
    }
}
