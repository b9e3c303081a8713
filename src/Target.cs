/*
 * Drives one target. On start it is launched upward with random spin from a random point along the
 * bottom, and it finds the GameManager to report to. Hovering the mouse over it destroys it, adds
 * its points and plays an explosion. For Bad targets it also costs a life and ends the game at
 * zero. Entering a Finish trigger only removes it.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    private Rigidbody targetRB;
    private float range = 4.0f;
    public int points;
    private GameManagerScript gameManagerScript;
    public ParticleSystem particleExplosion;
    public GameObject gm;
    private int missedItems;
 
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        targetRB = gameObject.GetComponent<Rigidbody>();
        // The int overload gives an upward impulse of 12 to 15.
        targetRB.AddForce(Vector3.up*randomForce(), ForceMode.Impulse);
        targetRB.AddTorque(randomTorque(), ForceMode.Impulse);
        transform.position = randomSpawnPos();
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManagerScript>();

        var explosionSystem = particleExplosion.main;
        // Lets the explosion keep playing while timeScale is 0 after game over.
        explosionSystem.useUnscaledTime = true;

    }

    // Update is called once per frame
    void Update()
    {
    }

    float randomForce(){
        return Random.Range(12, 16);
    }

    Vector3 randomTorque(){
        // Each axis is a whole number from -10 to 9.
        return new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10));
    }

    Vector3 randomSpawnPos(){
        // x is a float between -4 and 4, y is -2 and z is 0.
        return new Vector3(Random.Range(-range, range), -2);
    }

    void OnMouseOver(){
        // Destroy takes effect at the end of the frame, so the code below still runs.
        Destroy(gameObject);
        gameManagerScript.UpdateScore(points);
        Instantiate(particleExplosion, transform.position, particleExplosion.transform.rotation);

        if(gameObject.CompareTag("Bad")){
            gameManagerScript.UpdateLife();
            // Only an exact 0 ends the game; with life 3, the third Bad target does it.
            if(gameManagerScript.life == 0){
                gameManagerScript.GameOver();

            }
        }
    }

   void OnMouseDown()
    {
        
        
    }

    void OnTriggerEnter(Collider other){
        if(other.CompareTag("Finish")){
            
            Destroy(gameObject);
            missedItems++;
        }
    }
}
