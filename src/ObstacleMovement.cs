using UnityEngine;
using UnityEngine.UIElements;

public class ObstacleMovement : MonoBehaviour
{
    private float speed = 12f;
    private PlayerScript playerScript;
    void Start()
    {
        // Every obstacle starts at x = 38, to the right of the view, whatever its prefab position.
        transform.position = new Vector3( 38 , 0 , 0);
        playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerScript>(); 
    }

    // Update is called once per frame
    void Update()
    {
        if(!playerScript.isGameOver){
            // Moves speed units a second, whatever the frame rate.
            transform.position -= new Vector3( speed * Time.deltaTime , 0 , 0);
        }
        // Obstacles that fall below -5 are removed.
        if (transform.position.y < -5)
        {
            Destroy(gameObject);
        }
        
    }
}
