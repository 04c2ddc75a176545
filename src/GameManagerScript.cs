/*
 * Runs one play session through a static instance. It counts collected energy and the Earth's
 * lives, sends both to the HUD as fractions, and fires a volley from every satellite when energy
 * is full. The playing flag is set by the Play button and cleared on a loss or a win. It gates
 * pausing with Escape, and it gates the level-end and boss-arrival steps. Levels are LevelOneScene
 * objects: level1 until NextLevel switches to level2, which also brings in two extra satellites.
 */
using UnityEngine;

public class GameManagerScript : MonoBehaviour
{
    private const int MAX_ENERGY = 8;
    private const int MAX_HEALTH = 12;
    private const int BOSS1_HEALTH = 20;
    /// <summary>
    /// energy starts at 0 and is not capped by IncreaseEnergy. lives starts at MAX_HEALTH, which is
    /// 12.
    /// </summary>
    private int energy, lives;
    public static GameManagerScript instance;
    public GameObject level1, level2;
    private GameObject currentLevel;
    private Animator cameraAnimator;
    public GameObject winScreen, deathScreen;
    private AudioSource audioSource;
    public GameObject projectile, disabledSatelliteLeft, disabledSatelliteRight, bigBoss;

    /// <summary>
    /// Satellites that fire in Shoot. The array is filled in Awake and filled again in NextLevel
    /// once the extra satellites are active.
    /// </summary>
    private GameObject[] satellites;

    /// <summary>
    /// Stays false until PlayButtonPressed, so Escape does nothing on the menu, and false again
    /// after a loss or a win.
    /// </summary>
    private bool playing;

    void Awake(){
        if (instance == null){
            instance = this;
        } else {
            Destroy(gameObject);
        }
        // The extra satellites are deactivated before the tag search below. FindGameObjectsWithTag
        // returns only active objects, so level one uses just the satellites visible at startup.
        disabledSatelliteLeft.SetActive(false);
        disabledSatelliteRight.SetActive(false);
        currentLevel = level1;
        cameraAnimator = Camera.main.GetComponent<Animator>();
        audioSource = Camera.main.GetComponent<AudioSource>();
        lives = MAX_HEALTH;
        energy = 0;
        satellites = GameObject.FindGameObjectsWithTag("Satellite");
    }

    // Update is called once per frame
    void Update()
    {
        // A right click fires only when energy has reached MAX_ENERGY. UseAllEnergy then sets
        // energy back to 0 and empties the bar.
        if (Input.GetKeyDown(KeyCode.Mouse1) && energy >= MAX_ENERGY){
            Shoot();
            UseAllEnergy();
        }
        if (Input.GetKeyDown(KeyCode.Escape) && playing){
            // Time.timeScale acts as the pause state: 0 freezes frame-time-based movement and 1
            // resumes it.
            if (Time.timeScale == 0){
                Time.timeScale = 1;
                UIManager.instance.Unpause();
            } else {
                Time.timeScale = 0;
                UIManager.instance.OnPause();
            }
        }
    }

    void Shoot(){
        for (int i = 0; i < satellites.Length; i++){
            // Each projectile starts at a satellite's position as a child of that satellite.
            // LaserBeamParticle then aims it at the target point.
            Instantiate(projectile, satellites[i].transform.position, projectile.transform.rotation, satellites[i].transform);
        }
    }
    public void IncreaseEnergy(){
        energy++;
        // For example, 3 collected particles send 3 / 8 = 0.375. Past 8 the fraction goes above 1,
        // and OnEnergyChange keeps the green light on.
        UIManager.instance.OnEnergyChange((float)energy / MAX_ENERGY);
    }

    public bool IsEnoughEnergyToShoot(){
        return energy >= MAX_ENERGY;
    }

    public void UseAllEnergy(){
        // Energy is cleared only when it is full. Otherwise the bar is just refreshed with the
        // current value.
        if (energy >= MAX_ENERGY){
            energy = 0;
        }
        UIManager.instance.OnEnergyChange((float)energy / MAX_ENERGY);
    }

    public void LifeDown(){
        lives--;
        // For example, 11 of 12 lives sends about 0.917 to the Earth health bar.
        UIManager.instance.OnDamageTakenChange((float)lives/MAX_HEALTH);
        if (lives == 0){
            // At zero lives, the current level stops spawning and clears its particles before the
            // death screen is shown.
            currentLevel.GetComponent<LevelOneScene>().End();
            UIManager.instance.OnGameOver();
            playing = false;
        }
    }

    public void NextLevel(){
        currentLevel = level2;
        // The extra satellites must be active before the tag search below, or the new array would
        // leave them out.
        disabledSatelliteRight.SetActive(true);
        disabledSatelliteLeft.SetActive(true);
        currentLevel.GetComponent<LevelOneScene>().Play();
        satellites = GameObject.FindGameObjectsWithTag("Satellite");
        for (int i = 0; i < satellites.Length; i++){
            // Clearing hideLine lets each satellite show its hidden line while it is dragged from
            // now on.
            satellites[i].transform.parent.GetComponent<SatelliteScript>().hideLine = false;
        }
    }

    public void PlayButtonPressed(){
        playing = true;
        UIManager.instance.OnGameStart();
        // The camera's StartGame animation ends in CameraEventScript.OnAnimationFinishedEvent,
        // which shows the HUD and starts level one.
        cameraAnimator.SetTrigger("StartGame");
    }

    public void EndLevel(){
        // Skipped once the game is lost, so a boss dying afterwards cannot trigger the win screen.
        if (!playing){
            return;
        }
        currentLevel.GetComponent<LevelOneScene>().End();
        // Only a BigBoss kill wins. A small ship ends level one, and its Explode call leads to
        // ShipDying, which brings in the big boss.
        if (currentLevel.GetComponent<LevelOneScene>().alienObject.GetComponent<EnemyScript>().enemyType == Enemy.BigBoss){
            UIManager.instance.OnGameWon();
            playing = false;
        }
    }

    /// <summary>
    /// Shakes the camera and sends in the big boss once the first ship is gone, unless the game is
    /// already lost.
    /// </summary>
    public void ShipDying(){
        // After a loss the camera does not shake and the big boss does not arrive.
        if (!playing){
            return;
        }
        cameraAnimator.SetTrigger("Shake");
        bigBoss.GetComponent<Animator>().SetTrigger("BossIncoming");
    }
}
