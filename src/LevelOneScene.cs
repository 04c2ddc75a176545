/*
 * Spawns deadly and energy particles at random X positions across its alien's range while it is
 * playing. The particles go under particleRoot so that End can clear them all at once.
 * GameManagerScript starts and ends each level through Play and End.
 */
using UnityEngine;

public class LevelOneScene : MonoBehaviour
{
    public GameObject deadlyParticle, energyParticle, particleRoot;
    /// <summary>
    /// Chance per frame, so the spawn rate depends on frame rate. For example, 0.02 at 60 frames
    /// per second gives about 1.2 particles a second.
    /// </summary>
    public float deadlyParticleProbability, energyParticleProbability;
    public GameObject alienObject;
    private EnemyScript alien;
    public int startingY;
    private bool playing;

    // Start is called before the first frame update
    void Start()
    {
        alien = alienObject.GetComponent<EnemyScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (playing){
            if (Random.value < deadlyParticleProbability){
                // Random.Range with ints excludes its maximum, so with minX -5 and maxX 5 the X
                // values are whole numbers from -5 to 4.
                Instantiate(deadlyParticle, new Vector3(Random.Range(alien.minX, alien.maxX), startingY, 0), deadlyParticle.transform.rotation, particleRoot.transform);
            }
            if (Random.value < energyParticleProbability){
                Instantiate(energyParticle, new Vector3(Random.Range(alien.minX, alien.maxX), startingY, 0), energyParticle.transform.rotation, particleRoot.transform);
            }
        }
    }

    public void End(){
        playing = false;
        // Every particle spawned by this level is a child of particleRoot, so destroying those
        // children clears the field.
        Transform particleRootTransform = particleRoot.transform;
        int childCount = particleRootTransform.childCount;
        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // valid throughout this loop.
        for(int i = 0; i < childCount; i++){
            Destroy(particleRootTransform.GetChild(i).gameObject);
        }
    }

    public void Play(){
        playing = true;
    }
}
