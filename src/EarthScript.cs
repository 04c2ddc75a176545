/*
 * Costs the game one life each time a collider tagged "Deadly Particle" enters the Earth's
 * trigger.
 */
using UnityEngine;

public class EarthScript : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision){
        if (collision.tag == "Deadly Particle"){
            GameManagerScript.instance.LifeDown();
        }
    }
}
