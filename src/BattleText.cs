using UnityEngine;
using TMPro;

public class BattleText : MonoBehaviour
{
    //Define our pools
    GameObject[] playerChars;
    GameObject[] enemies;
    public float timer;

    private GameObject attackTextPanel;

    private void Awake()
    {
        //Grab all the objects with the tag "Player"/"Enemy"
        playerChars = GameObject.FindGameObjectsWithTag("Player");
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        attackTextPanel = GameObject.Find("BattleText");
        timer = 0;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Starting above 5 keeps the panel hidden until the first message arrives.
        timer = 6;
    }

    // Update is called once per frame
    void Update()
    {
        // The panel stays visible for about 5 seconds after DisplayAttackMessage resets the timer
        // to 0.
        if (timer > 5)
        {
            attackTextPanel.SetActive(false);
            return;
        }
        timer += Time.deltaTime;
        attackTextPanel.SetActive(true);
    }//end of void update()

    //shows the given message on the battle text panel and restarts its display timer
    public void DisplayAttackMessage(string message, UnitBehaviour unit)
    {
        this.timer = 0;
        attackTextPanel.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = message;
    }
}//end of script
