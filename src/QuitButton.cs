/*
 * Button handler that closes the application.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    public void Quit(){
        Application.Quit();
    }
}
