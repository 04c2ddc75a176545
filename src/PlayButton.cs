/*
 * Button handler that starts the game through the GameManagerScript instance.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    public void Play()
    {
        GameManagerScript.instance.PlayButtonPressed();
    }
}
