/*
 * Spawns enemy waves and a timed gem over two areas. Each frame it looks for any object tagged
 * Bad; when none is left it spawns initWave enemies and raises initWave, so each wave is one
 * larger. Spawn points alternate between the bounds of plane0 and plane1. A coroutine shows a gem
 * for delay seconds and removes it if it is still there, stopping once the RestartGame component
 * on this object reports game over.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Spwaning : MonoBehaviour
{
    public GameObject enemy;
    public GameObject gem;
    public float delay = 8.0f;
    private float initDelay = 10.0f;
    public MeshCollider plane0;
    public MeshCollider plane1;
    public int initWave;

    /// <summary>
    /// Holds 0 or 1 and picks which plane the next spawn uses.
    /// </summary>
    private int swap;
    private GameObject taggedEnemy;
    private RestartGame restartGame;
    private GameObject currentGem;
     


    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        StartCoroutine(SpawningGem());

        restartGame = GetComponent<RestartGame>();
    }

    // Update is called once per frame
    void Update()
    {
        taggedEnemy = GameObject.FindGameObjectWithTag("Bad");
        if(taggedEnemy == null){
            for(int i = 0; i < initWave; i++){
                spawnEnemy();
            }
            // With initWave 3 the waves are 3, 4, 5 and so on; a start of 0 spawns nothing the
            // first time.
            initWave++;
        }
    }


    void spawnEnemy(){
        Instantiate(enemy, RandomPos(), Quaternion.identity);
    }

    Vector3 RandomPos(){
        Vector3 pos = Vector3.zero;
        Bounds areaPlane0 = plane0.bounds;
        Bounds areaPlane1 = plane1.bounds;
        Debug.Log(areaPlane0.min.x);
        Debug.Log(areaPlane0.max.x);

        Debug.Log(areaPlane1.min.x);
        Debug.Log(areaPlane1.max.x);
        if(swap == 0){
            // y is fixed at 0; x and z are uniform within the plane's bounding box.
            pos = new Vector3(Random.Range(areaPlane0.min.x, areaPlane0.max.x), 0, Random.Range(areaPlane0.min.z, areaPlane0.max.z));
            swap = 1;
        }else{
            pos = new Vector3(Random.Range(areaPlane1.min.x, areaPlane1.max.x), 0, Random.Range(areaPlane1.min.z, areaPlane1.max.z));
            swap = 0;
        }
        return pos;
    }

    IEnumerator SpawningGem(){
        yield return new WaitForSeconds(initDelay);
        // The flag is checked only here, after both waits.
        while(!restartGame.gameOver)
        {
            
            currentGem = Instantiate(gem, RandomPos(), Quaternion.identity);
            yield return new WaitForSeconds(delay);
            // currentGem compares equal to null once the gem is destroyed, for example after a
            // pickup has called RemoveGem.
            if(currentGem != null && !restartGame.gameOver){
                RemoveGem();
            }
            // Leaves a gap with no gem; with delay 8, each gem lasts up to 8 seconds and the next
            // appears 16 seconds after it.
            yield return new WaitForSeconds(delay);
        }
        
        
    }

    /// <summary>
    /// Only the latest gem is tracked through currentGem.
    /// </summary>
    public void RemoveGem(){
        Destroy(currentGem); 
    }
   
}
