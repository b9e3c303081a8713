using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PlayerMovement : MonoBehaviour
{
    private Rigidbody rb;
    public GameObject focalPoint;
    public float speed;
    public float brakes;

    //power up
    public GameObject powerUpIndicator;
    private Spwaning spwaning;
    public bool hasPower = false;


    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        spwaning = GameObject.Find("Game Manager").GetComponent<Spwaning>();
    }

    // Update is called once per frame
    void Update()
    {
        float verticalInput = Input.GetAxis("Vertical");
        rb.AddForce(focalPoint.transform.forward * speed * verticalInput);

        if(Input.GetKey(KeyCode.Space)){
            // Normalizing a zero velocity gives zero, so braking is skipped when at rest.
            if(rb.velocity.magnitude > 0.0f){
                Brake();
            }
            
        }

        // Falling below -5 destroys the player, which RestartGame reads as game over.
        if(transform.position.y < -5){
            GameOver();
        }

        UpdatePowerUpPos();



    }

    void Brake(){

        Vector3 brakeDirection = -rb.velocity.normalized;
        rb.AddForce(brakeDirection*brakes);
    }

    void GameOver(){
        Destroy(gameObject);
    }

    /// <summary>
    /// The power-up turns on for any trigger; only a "Power" trigger also removes the gem.
    /// </summary>
    void OnTriggerEnter(Collider other){
        if(other.gameObject.CompareTag("Power")){
            spwaning.RemoveGem();
        }
        hasPower = true;
        powerUpIndicator.SetActive(true);
        // Each pickup restarts the ten-second timer, so an earlier timer cannot end a later power-up.
        StopAllCoroutines();
        StartCoroutine(DisablePowerUp());
    }

    void UpdatePowerUpPos(){

        // The indicator follows the player 0.3 units below its center.
        powerUpIndicator.transform.position = transform.position + new Vector3(0, -0.3f, 0);
    }

    IEnumerator DisablePowerUp(){
        Debug.Log("Disabeling");
        yield return new WaitForSeconds(10);
        Debug.Log("Disabeling Completed");
        hasPower = false;
        powerUpIndicator.SetActive(false);
    }
}
