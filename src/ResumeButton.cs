using UnityEngine;

public class ResumeButton : MonoBehaviour
{
    /// <summary>
    /// Resumes as Escape does: time runs again and the pause menu gives way to the HUD.
    /// </summary>
    public void Resume(){
        Time.timeScale = 1;
        UIManager.instance.Unpause();
    }
}
