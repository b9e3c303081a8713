/*
 * Controls a jumping runner. Space gives an upward impulse while grounded, and touching Ground
 * allows the next jump. Hitting an Obstacle plays the death animation and sets isGameOver, which
 * the scrolling and spawning scripts read to stop. Start also sets the global gravity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    private Rigidbody playerRb;
    public float forceMagnitude = 2f;
    public float gravityModifier = 2f;
    private Animator anim;
    private bool isOnGround = true;
    public bool isGameOver;
    public TextMeshProUGUI gameOver;
    public Button restart;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        Debug.Log(Physics.gravity);
        anim = GetComponent<Animator>();
        playerRb = GetComponent<Rigidbody>();
        // Gravity is global and outlives scene loads, so it is reset before scaling; otherwise
        // each reload would multiply it again. With the default modifier of 2 it becomes -19.62.
        Physics.gravity = new Vector3( 0 ,-9.81f , 0);
        Physics.gravity *= gravityModifier;
        Debug.Log(Physics.gravity);
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space) && isOnGround){
            // Cleared at once, so pressing Space again cannot jump until a Ground collision sets
            // it back.
            isOnGround = false;
            // With the default forceMagnitude of 2 this is an impulse of 200.
            playerRb.AddForce(Vector3.up*forceMagnitude*100, ForceMode.Impulse);
            anim.SetTrigger("Jump_trig");
        }
        if(isGameOver){
            restart.gameObject.SetActive(true);
        }
        
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Ground")){
            isOnGround = true;
        }
        if(collision.gameObject.CompareTag("Obstacle")){
            anim.SetFloat("Speed_f", 0f);
            anim.SetBool("Death_b", true);
            isGameOver = true;
            gameOver.gameObject.SetActive(true);
        }
    }

    public void activateScene(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
}
