/*
 * Receives camera animation events. The end of the intro shows the HUD and starts level one's
 * spawning, and the next-level event shows the second boss's HUD and switches the game to level
 * two.
 */
using UnityEngine;

public class CameraEventScript : MonoBehaviour
{
    public GameObject level1;
    public void OnAnimationFinishedEvent(){
        UIManager.instance.OnGameStartActually();
        level1.GetComponent<LevelOneScene>().Play();
    }

    public void OnNextLevelStarted(){
        UIManager.instance.OnSecondBossArrived();
        GameManagerScript.instance.NextLevel();
    }
}
