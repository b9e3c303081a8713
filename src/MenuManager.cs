/*
 * Button handlers that load one of three game scenes by name or quit; each name must match a scene
 * in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public void LoadGame1()
    {
        SceneManager.LoadScene("Ninja Object");
        
    }
    public void LoadGame2()
    {
        SceneManager.LoadScene("Edge Dodger");
         
    }

    public void LoadGame3()
    {
        SceneManager.LoadScene("Urban Rush");
         
    }

    public void ExitGame()
    {

        Application.Quit();
    }
   
}
