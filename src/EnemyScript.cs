/*
 * Pulls an enemy rigidbody toward the object tagged Player every frame and destroys it below y =
 * -10. On contact with the player it is knocked back, much harder while PlayerMovement reports a
 * power-up.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public float speed;
    private GameObject player;
    private Rigidbody enemyRb;
    private PlayerMovement pm;
    private Vector3 directionToPlayer;

    
    void Start()
    {
        enemyRb = GetComponent<Rigidbody>(); 
        player = GameObject.FindGameObjectWithTag("Player"); 
        pm = GameObject.Find("Player").GetComponent<PlayerMovement>();
    }

    void Update()
    {   
        // Once the player object is destroyed, enemies stop steering.
        if (player == null){
            return;
        }

        directionToPlayer = (player.transform.position - transform.position).normalized;
        enemyRb.AddForce(directionToPlayer * speed);
        if(transform.position.y < -10){
            DestroyObj();
        }
        
    }

    void DestroyObj(){
        Destroy(gameObject);

    }

    void OnCollisionEnter(Collision collision){
        if(collision.gameObject.CompareTag("Player")){
            if(pm.hasPower){
                // Uses the direction from the last Update, so the push points away from where the
                // player was then.
                enemyRb.AddForce(-directionToPlayer*40, ForceMode.Impulse);
            }else{
                enemyRb.AddForce(-directionToPlayer*5, ForceMode.Impulse);
            }
        }
    }

    
} 
