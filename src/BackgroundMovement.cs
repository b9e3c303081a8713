/*
 * Scrolls a background object left at a fixed speed until the player's game is over, and jumps it
 * forward past a threshold so it loops.
 */
using UnityEngine;

public class BackgroundMovement : MonoBehaviour
{   
    public GameObject background;
    private float speed = 12f;
    public GameObject Player;
    private PlayerScript playerScript;

    void Start(){
        playerScript = Player.GetComponent<PlayerScript>();
    }

    void Update()
    {
        if(!playerScript.isGameOver){
            // Moves speed units a second, whatever the frame rate.
            background.transform.position -= new Vector3( speed * Time.deltaTime , 0 , 0);
        }

        // This check runs even after game over; for example, x = -11.6 becomes 44.9.
        if(background.transform.position.x <= -11.5){
            background.transform.position += new Vector3( 56.5f , 0 , 0);
        }
    }
}
