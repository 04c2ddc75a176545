/*
 * Harmful falling particle that removes itself when it reaches a satellite, which then plays its
 * red sound, or the Earth.
 */
using UnityEngine;

public class DeadlyParticleScript : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision){
        if (collision.gameObject.CompareTag("Satellite")){
            Destroy(gameObject);
            // The tagged collider sits on a child object, so the SatelliteScript is fetched from
            // its parent.
            collision.gameObject.transform.parent.GetComponent<SatelliteScript>().PlayRedSound();
            
        }
        else if (collision.gameObject.CompareTag("Earth")){
            Destroy(gameObject);
        }
    }
}
