using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    public float rotationSpeed;
    private GameObject player;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation stops once the player is gone.
        if(player == null){
            return;
        }

        float horizontalInput = Input.GetAxis("Horizontal");
        transform.Rotate(Vector3.up, horizontalInput*rotationSpeed*Time.deltaTime);
    }
}
