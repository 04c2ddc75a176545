/*
 * Button handler that passes the click to the UIManager instance, which brings back the main menu.
 */
using UnityEngine;

public class BackToMenuButton : MonoBehaviour
{
    public void BackToMenu(){
        UIManager.instance.BackToMenu();
    }
}
