/*
 * Button handler that asks the UIManager instance to show the instructions screen.
 */
using UnityEngine;

public class InstructionsButton : MonoBehaviour
{
    public void ShowInstructions(){
        UIManager.instance.ShowInstructions();
    }
}
