/*
 * When it starts, opens the pickup screen offering its loot item to the party.
 */
using UnityEngine;

public class LootdropBehaviour : MonoBehaviour
{
    [SerializeField] Equipment loot;
    PartyController party;
    ScreenRegistry screenRegistry;
    PickupScreen pickupScreen;

    void Start()
    {
        party = FindObjectOfType<PartyController>();
        screenRegistry = FindObjectOfType<ScreenRegistry>();
        pickupScreen = screenRegistry.Get<PickupScreen>();

        pickupScreen.Bind(party, loot);
        screenRegistry.Show<PickupScreen>();
    }
}
