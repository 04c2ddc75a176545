using UnityEngine;

public class ResumeButton : MonoBehaviour
{
    /// <summary>
    /// Hides the pause menu but leaves Time.timeScale as it was.
    /// </summary>
    public void Resume(){
        UIManager.instance.Unpause();
    }
}
