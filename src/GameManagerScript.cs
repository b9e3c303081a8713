/*
 * Runs a target round: a coroutine instantiates a random target prefab every spawnRate seconds,
 * while targets call the public methods to add score, take a life or end the game. Ending the game
 * freezes time, and RestartGame restores it and reloads the scene.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour
{
    public List <GameObject> target;
    private float spawnRate = 1f;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI lifeText;
    private int score;
    public TextMeshProUGUI gameOver;
    public Button restart;
    private bool isGameOver;
    public int life;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        StartCoroutine(SpawnTarget());
        score = 0;
        UpdateScore(0);

        lifeText.text = "Life Left: " + life;

    }

    // Update is called once per frame
    void Update()
    {
        if(isGameOver){
            restart.gameObject.SetActive(true);
        }
    }

    IEnumerator SpawnTarget(){
        while(true){
            yield return new WaitForSeconds(spawnRate);
            // The int overload excludes its upper bound, so the index stays between 0 and Count -
            // 1.
            int i = Random.Range(0, target.Count);
            Instantiate(target[i]);
        }
        
    }

    public void UpdateScore(int point){
        score += point;
        scoreText.text = "Score: " + score;
    }

    public void GameOver(){
        gameOver.gameObject.SetActive(true);
        // WaitForSeconds runs on scaled time, so the spawn loop stalls as well.
        Time.timeScale = 0;
        isGameOver = true;
    }

    public void RestartGame(){
        // timeScale persists across scene loads, so it is restored before the reload.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void UpdateLife(){
        life -= 1;
        lifeText.text = "Life Left: " + life;

    }
}
