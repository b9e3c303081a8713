using UnityEngine;

public class SpawningObstacle : MonoBehaviour
{   
    public GameObject obstacle;
    private PlayerScript playerScript;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
       StartCoroutine(spawnObstacle());
       playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    System.Collections.IEnumerator spawnObstacle(){
        float spawningTime = 4.0f;
        // Obstacles spawn every 4 seconds until game over.
        while(true)
        {
            yield return new WaitForSeconds(spawningTime);
            if(playerScript.isGameOver){
                yield break;
            }
            Instantiate(obstacle);
        }
    }
}
