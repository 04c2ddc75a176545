/*
 * Creates every object of the game's one scene in code and fills each script field that refers to
 * another object. Host.Start registers Build as the scene named Game, so it runs inside
 * Engine.Load, where Awake is held back until Build returns; fields set after each AddComponent
 * are therefore in place before any script wakes. Build works top to bottom and later steps reuse
 * earlier objects: the level objects take the enemies and particle prefabs made before them. The
 * helpers each create a GameObject through Make and add one kind of component.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, in place of the engine's scene file, with every field the scripts read.
/// </summary>
public static class GameScene
{
    public static void Build(){
        // Tagged MainCamera so Camera.main finds it; Host.Drag turns world points into mouse
        // positions through this camera, whose position is the screen centre.
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Animator cameraAnimator = camera.AddComponent<Animator>();
        // Once triggered at timeScale 1, a clip gains one frame per Engine.Frame, so this 60-frame
        // clip ends after 60 frames and then calls OnAnimationFinishedEvent on the camera's
        // behaviours; at timeScale 0 it never ends.
        cameraAnimator.AddClip("StartGame", 60, "OnAnimationFinishedEvent");
        cameraAnimator.AddClip("Shake", 30, "OnNextLevelStarted");
        CameraEventScript cameraEvents = camera.AddComponent<CameraEventScript>();
        camera.AddComponent<AudioSource>();

        GameManagerScript gameManager = Make("GameManager").AddComponent<GameManagerScript>();
        GameObject audioObject = Make("AudioManager");
        AudioManager audio = audioObject.AddComponent<AudioManager>();
        audio.menu = Sound("Menu", audioObject);
        audio.boss1 = Sound("Boss 1", audioObject);
        audio.boss2 = Sound("Boss 2", audioObject);
        audio.death = Sound("Death", audioObject);
        audio.soundtrack = Sound("Soundtrack", audioObject);

        // Canvas holds no component; a UI element must be its direct child to appear in
        // Host.Shown.
        Transform canvas = Make("Canvas").transform;
        UIManager ui = Make("UIManager").AddComponent<UIManager>();
        ui.titleBackground = Ui("Title Background", canvas);
        ui.title = Ui("Title", canvas);
        // Image is a plain Component in these stubs, so the button script T is the first
        // MonoBehaviour on the object, the one Host.Run's click calls.
        ui.playButton = Button<PlayButton>("Play", canvas);
        ui.instructionButton = Button<InstructionsButton>("Instructions", canvas);
        ui.creditsButton = Button<CreditsButton>("Credits", canvas);
        ui.quitButton = Button<QuitButton>("Quit", canvas);
        ui.backToMenuButton = Button<BackToMenuButton>("Back", canvas);
        ui.instructionScreen = Ui("Instruction Screen", canvas);
        ui.endScreen = Ui("End Screen", canvas);
        ui.restartButton = Button<RestartButton>("Restart", canvas);
        ui.tryAgainButton = Button<RestartButton>("Try Again", canvas);
        ui.resumeButton = Button<ResumeButton>("Resume", canvas);
        ui.healthBarBoss = Ui("Boss Bar", canvas);
        ui.healthBarEarth = Ui("Earth Bar", canvas);
        ui.emptyEnergyBar = Ui("Empty Energy Bar", canvas);
        ui.energyBar = Ui("Energy Bar", canvas);
        ui.greenLight = Ui("Green Light", canvas);
        ui.messageBackground = Ui("Message Background", canvas);
        ui.messageIcon = Ui("Message Icon", canvas);
        ui.messageText = Ui("Message Text", canvas);
        // Nothing in the scripts shows the message, so it starts hidden.
        ui.messageBackground.SetActive(false);
        ui.messageIcon.SetActive(false);
        ui.messageText.SetActive(false);
        Make("SceneLoading").AddComponent<SceneLoading>();

        GameObject earth = Make("Earth", null, "Earth", 0, -9);
        earth.AddComponent<EarthScript>();
        Collide(earth, 5);
        Make("Target Point", null, "Target Point", 0, 3);
        GameObject ship = Boss("Small Ship", Enemy.SmallShip, 0, 3, 4);
        ship.GetComponent<Animator>().AddClip("Dying", 30, "Explode");
        GameObject bigBoss = Boss("Big Boss", Enemy.BigBoss, 0, 12, 8);
        // Moves the boss from where it stands when triggered to (0, 3) over 60 frames: from y 12,
        // after 30 frames it is at 12 + (3 − 12) × 0.5 = 7.5. Neither this clip nor the boss's
        // Dying clip calls an event, unlike the small ship's.
        bigBoss.GetComponent<Animator>().AddClip("BossIncoming", 60, null, new Vector3(0, 3, 0));
        bigBoss.GetComponent<Animator>().AddClip("Dying", 30);

        SatelliteScript left = Satellite("Left Satellite", -3, -4, -1);
        left.rightLine = Make("Right Line", left.transform);
        SatelliteScript right = Satellite("Right Satellite", 3, 1, 4);
        right.leftLine = Make("Left Line", right.transform);
        gameManager.disabledSatelliteLeft = Satellite("Spare Left Satellite", -1, -4, 0).gameObject;
        gameManager.disabledSatelliteRight = Satellite("Spare Right Satellite", 1, 0, 4).gameObject;

        GameObject deadly = Particle<DeadlyParticleScript>("Red Particle", "Deadly Particle");
        GameObject energy = Particle<EnergyParticleScript>("Green Particle", "Untagged");
        // The laser has no Rigidbody2D, so Engine physics never moves it; it leaves the scene as
        // the game manager's projectile prefab.
        GameObject laser = Make("Laser", null, "Laser Beam Particle");
        laser.AddComponent<LaserBeamParticle>().maxSpeed = 10;
        Collide(laser, 0.2f);
        gameManager.projectile = Engine.Prefab(laser);

        // One Level 1 object goes to both the game manager and the camera's event script; level 2
        // differs only in its alien and a higher deadly-particle chance.
        gameManager.level1 = cameraEvents.level1 = Level("Level 1", ship, deadly, energy, 0.02f);
        gameManager.level2 = Level("Level 2", bigBoss, deadly, energy, 0.03f);
        gameManager.bigBoss = bigBoss;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y end up relative to the parent; each
    /// GameObject joins Engine.Objects in its constructor and stays in the scene until
    /// Engine.Prefab removes it.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float x = 0, float y = 0){
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    static GameObject Ui(string name, Transform canvas){
        GameObject shown = Make(name, canvas);
        shown.AddComponent<Image>();
        return shown;
    }

    static GameObject Button<T>(string name, Transform canvas) where T : MonoBehaviour, new(){
        GameObject button = Ui(name, canvas);
        button.AddComponent<T>();
        return button;
    }

    static GameObject Sound(string name, GameObject parent){
        GameObject sound = Make(name, parent.transform);
        sound.AddComponent<AudioSource>();
        return sound;
    }

    /// <summary>
    /// Two colliders touch when their centres are at most the sum of their radii apart: a 0.2 laser
    /// meets the radius-1 small ship within 1.2 units.
    /// </summary>
    static void Collide(GameObject target, float radius){
        target.AddComponent<Collider2D>().radius = radius;
    }

    static GameObject Boss(string name, Enemy type, float x, float y, int health){
        GameObject enemy = Make(name, null, "Enemy", x, y);
        EnemyScript script = enemy.AddComponent<EnemyScript>();
        script.enemyType = type;
        script.minX = -4;
        script.maxX = 5;
        script.minY = 2;
        script.maxHealth = health;
        enemy.AddComponent<Animator>();
        Collide(enemy, 1);
        return enemy;
    }

    // Child 0 is the light; the body child carries the collider and the "Satellite" tag.
    static SatelliteScript Satellite(string name, float x, int minX, int maxX){
        GameObject root = Make(name, null, "Untagged", x, -2);
        SatelliteScript satellite = root.AddComponent<SatelliteScript>();
        // Made first so it is child 0; creating another child before it would change that.
        Make("Light", root.transform);
        Collide(Make("Body", root.transform, "Satellite"), 1);
        satellite.redAudio = Sound("Red Sound", root);
        satellite.greenAudio = Sound("Green Sound", root);
        satellite.hiddenLine = Make("Hidden Line", root.transform);
        satellite.minX = minX;
        satellite.maxX = maxX;
        satellite.minY = -3;
        satellite.maxY = 0;
        satellite.maxSpeed = 6;
        return satellite;
    }

    static GameObject Particle<T>(string name, string tag) where T : MonoBehaviour, new(){
        GameObject particle = Make(name, null, tag);
        particle.AddComponent<T>();
        // At gravity scale 0.2 and timeScale 1 a particle gains 9.81 × 0.2 / 60 ≈ 0.0327 units per
        // second of downward speed each frame, about 1.96 after 60 frames.
        particle.AddComponent<Rigidbody2D>().gravityScale = 0.2f;
        Collide(particle, 0.2f);
        return Engine.Prefab(particle);
    }

    /// <summary>
    /// Each level gets its own Particles child as particle root; the energy chance (0.05) and
    /// starting height (3) are the same for both levels.
    /// </summary>
    static GameObject Level(string name, GameObject alien, GameObject deadly, GameObject energy, float deadlyProbability){
        GameObject level = Make(name);
        LevelOneScene scene = level.AddComponent<LevelOneScene>();
        scene.particleRoot = Make("Particles", level.transform);
        scene.alienObject = alien;
        scene.deadlyParticle = deadly;
        scene.energyParticle = energy;
        scene.deadlyParticleProbability = deadlyProbability;
        scene.energyParticleProbability = 0.05f;
        scene.startingY = 3;
        return level;
    }
}
