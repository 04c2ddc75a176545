using UnityEngine;
using UnityEngine.SceneManagement;
public class RestartButton : MonoBehaviour
{
    public void RestartGame(){
        // Reloading the scene resets all game state but not Time.timeScale, so it is set back to 1 for
        // a restart from the pause menu.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
