using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class RestartGame : MonoBehaviour
{
    public TextMeshProUGUI gameOverText;
    public Button restartButton;
    public bool gameOver;

    private GameObject player;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed player compares equal to null, so the game-over UI opens the frame after the
        // player is gone.
        if(player == null){
            activateMenu();
        }
    }

    void activateMenu(){
         
        gameOverText.gameObject.SetActive(true);
        restartButton.gameObject.SetActive(true);
        gameOver = true;
    }
    public void activateScene(){
        // Reloading the active scene resets all of its state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
}
