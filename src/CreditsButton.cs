/*
 * Button handler that asks the UIManager instance to show the credits screen.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour
{
    public void ShowCredits(){
        UIManager.instance.ShowCredits();
    }
}
