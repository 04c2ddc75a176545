using UnityEngine;
using UnityEngine.SceneManagement;
public class RestartButton : MonoBehaviour
{
    public void RestartGame(){
        // Reloading the scene resets all game state, but Time.timeScale is not reset, so a restart
        // from the pause menu starts with time still at 0.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
