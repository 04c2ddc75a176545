/*
 * Collectible particle that adds one unit of energy when it reaches a satellite, which then plays
 * its green sound. If it reaches the Earth instead, it disappears and gives nothing.
 */
using UnityEngine;

public class EnergyParticleScript : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision){
        if (collision.gameObject.CompareTag("Satellite")){
            // Energy is counted before the particle is destroyed and the satellite's sound is
            // played.
            GameManagerScript.instance.IncreaseEnergy();
            Destroy(gameObject);
            collision.gameObject.transform.parent.GetComponent<SatelliteScript>().PlayGreenSound();
        }
        else if (collision.gameObject.CompareTag("Earth")){
            Destroy(gameObject);
        }
    }
}
