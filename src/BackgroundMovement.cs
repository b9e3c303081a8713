using UnityEngine;

public class BackgroundMovement : MonoBehaviour
{   
    public GameObject background;
    private float speed = 0.2f;
    public GameObject Player;
    private PlayerScript playerScript;

    void Start(){
        playerScript = Player.GetComponent<PlayerScript>();
    }

    void Update()
    {
        if(!playerScript.isGameOver){
            // Moves by a fixed amount per frame, so scroll speed depends on frame rate.
            background.transform.position -= new Vector3( speed , 0 , 0);
        }

        // Once past -11.5 the background jumps 56.5 units right to loop.
        if(background.transform.position.x <= -11.5){
            background.transform.position += new Vector3( 56.5f , 0 , 0);
        }
    }
}
