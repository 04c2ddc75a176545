/*
 * Drives the game's scenes through a `Host` and `Engine` harness, in which `wait N` advances N
 * frames and each command returns a text of the shown objects and the music. The fixture restarts
 * the scene for every test, and the helpers below turn off random spawning, drop particles, fill
 * energy or take lives. Each test then checks the game's text, bar fills, particle counts and time
 * scale. The first group covers each feature once, and the last two tests cover the edge rules
 * those features depend on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, then the rules they rest on, each on a fresh start of the
/// example's scene.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Expected prefixes of the harness text: the object names listed after "shown:", then the
    /// music track.
    /// </summary>
    const string Menu = "shown: Title Background, Title, Play, Instructions, Quit\nmusic: Menu\n";
    const string Death = "shown: End Screen (DeathScreen2), Restart\nmusic: Death\n";
    /// <summary>
    /// These are the HUD fills right after the intro: the boss bar and the Earth bar are full and
    /// the energy bar is empty.
    /// </summary>
    const string Hud = "Boss Bar 1.00, Earth Bar 1.00, Empty Energy Bar, Energy Bar 0.00";

    /// <summary>
    /// xUnit builds a new instance for every test, so `Host.Start` gives each test a fresh scene.
    /// </summary>
    public GameTests(){
        Host.Start();
    }

    static LevelOneScene Level(int number){
        return Host.Find("Level " + number).GetComponent<LevelOneScene>();
    }

    // Starts a game with no random spawning, so that only the particles a test drops fall.
    static string Play(){
        // Both levels are cleared here because level two spawns with its own probabilities once
        // the small ship dies.
        Level(1).deadlyParticleProbability = Level(1).energyParticleProbability = 0;
        Level(2).deadlyParticleProbability = Level(2).energyParticleProbability = 0;
        Host.Run("click Play");
        return Host.Run("wait 60");
    }

    /// <summary>
    /// Particles are parented to level one's `particleRoot`, so tests can count them through that
    /// transform's `childCount`.
    /// </summary>
    static void Drop(GameObject prefab, float x, float y, int count){
        for (int i = 0; i < count; i++){
            Object.Instantiate(prefab, new Vector3(x, y, 0), prefab.transform.rotation, Level(1).particleRoot.transform);
        }
    }

    static float Fill(string bar){
        return Host.Find(bar).GetComponent<Image>().fillAmount;
    }

    static bool Playing(GameObject sound){
        return sound.GetComponent<AudioSource>().isPlaying;
    }

    static void Charge(){
        // Eight calls fill the bar, because each caught particle adds 0.125 and seven leave it at
        // 7/8.
        for (int i = 0; i < 8; i++){
            GameManagerScript.instance.IncreaseEnergy();
        }
    }

    static void LoseAllLives(){
        // Twelve calls empty the lives, because one lost life drops the Earth bar to 11/12 of its
        // range.
        for (int i = 0; i < 12; i++){
            GameManagerScript.instance.LifeDown();
        }
    }

    // Fires at the small ship and waits for its death, the camera's shake and the big boss's arrival.
    static string ReachLevelTwo(){
        Play();
        Charge();
        Host.Run("key rightclick");
        return Host.Run("wait 120");
    }

    [Fact]
    public void StartShowsTheMenuWithItsMusic(){
        Assert.StartsWith(Menu, Host.Shown());
    }

    [Fact]
    public void InstructionsScreenAndBackToTheMenu(){
        Assert.StartsWith("shown: Back, Instruction Screen (InstructionsScreen)\n", Host.Run("click Instructions"));
        Assert.StartsWith(Menu, Host.Run("click Back"));
    }

    [Fact]
    public void CreditsButtonIsHiddenAndItsHookShowsTheCredits(){
        Assert.Equal("no button shown as Credits", Host.Run("click Credits"));
        Host.Find("Credits").GetComponent<CreditsButton>().ShowCredits();
        Assert.StartsWith("shown: Back, Instruction Screen (InstructionsScreen)\n", Host.Shown());
    }

    [Fact]
    public void PlayEndsTheMenuAndTheIntroStartsTheHudAndLevelOneOverTheShip(){
        // Right after the click, nothing is listed and no music plays until the intro ends.
        Assert.StartsWith("shown: \nmusic: \n", Host.Run("click Play"));
        Level(1).energyParticleProbability = 1;
        Level(1).deadlyParticleProbability = 0;
        Host.Run("wait 58");
        // With an energy probability of 1, no particle appears during the first 58 frames, so
        // spawning waits for the intro to end.
        Assert.Equal(0, Level(1).particleRoot.transform.childCount);
        Assert.StartsWith("shown: " + Hud + "\nmusic: Boss 1\n", Host.Run("wait 1"));
        Host.Run("wait 30");
        Transform particles = Level(1).particleRoot.transform;
        // At probability 1, one particle spawns per frame, so 30 frames give 30 particles, each
        // with an x between -4 and 4.
        Assert.Equal(30, particles.childCount);
        Assert.All(Enumerable.Range(0, 30), i => Assert.InRange(particles.GetChild(i).position.x, -4, 4));
    }

    [Fact]
    public void DraggedSatelliteLightsUpAndFollowsWithinItsBoxAndSpeed(){
        Play();
        GameObject satellite = Host.Find("Left Satellite");
        SatelliteScript script = satellite.GetComponent<SatelliteScript>();
        Input.mousePosition = Camera.main.WorldToScreenPoint(satellite.transform.position);
        Engine.MouseDown(satellite);
        Assert.True(satellite.transform.GetChild(0).gameObject.activeSelf && script.rightLine.activeSelf);
        // A grabbed satellite lights its child and `rightLine`, but not `hiddenLine`, which only
        // the spare satellites show.
        Assert.False(script.hiddenLine.activeSelf);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-10, 5, 0));
        Host.Run("wait 1");
        // After one frame the satellite has moved 6/60 = 0.1 units from (-3, -2) toward the cursor
        // at (-10, 5), which means a speed of 6 per second at 60 frames per second.
        Assert.Equal(6 / 60f, (satellite.transform.position - new Vector3(-3, -2, 0)).magnitude, 4);
        // The target at (-10, 5) is out of reach, and the satellite stops at (-4, 0), the corner
        // of its allowed box.
        Assert.Contains("Left Satellite (-4.00, 0.00)", Host.Run("wait 60"));
        Engine.MouseUp();
        Assert.False(satellite.transform.GetChild(0).gameObject.activeSelf || script.rightLine.activeSelf);
        // A drag toward (10, -10) likewise ends at the box corner (-1, -3).
        Assert.Contains("Left Satellite (-1.00, -3.00)", Host.Run("drag Left Satellite 10 -10"));
        // A fast drag that the cursor takes back to the satellite leaves no target to pull it on.
        Input.mousePosition = Camera.main.WorldToScreenPoint(satellite.transform.position);
        Engine.MouseDown(satellite);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-4, -3, 0));
        Host.Run("wait 1");
        // The cursor is released at (-1.15, -3), and the satellite stays where it is instead of
        // sliding on.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-1.15f, -3, 0));
        Host.Run("wait 1");
        Engine.MouseUp();
        Assert.Contains("Left Satellite (-1.15, -3.00)", Host.Run("wait 60"));
    }

    [Fact]
    public void CaughtEnergyFillsTheBarAndEnergyOnEarthIsJustRemoved(){
        Play();
        Drop(Level(1).energyParticle, -3, -2, 1);
        Drop(Level(1).energyParticle, 0, -4, 1);
        Host.Run("wait 1");
        // One caught particle adds 1/8. The one dropped at (0, -4) reaches Earth and adds nothing,
        // and both are removed within the frame.
        Assert.Equal(0.125f, Fill("Energy Bar"));
        Assert.True(Playing(Host.Find("Left Satellite").GetComponent<SatelliteScript>().greenAudio));
        Assert.Equal(0, Level(1).particleRoot.transform.childCount);
        Drop(Level(1).energyParticle, -3, -2, 7);
        Assert.Contains("Energy Bar 1.00, Green Light", Host.Run("wait 1"));
    }

    [Fact]
    public void RedParticleIsBlockedBySatelliteAndCostsALifeOnEarth(){
        Play();
        Drop(Level(1).deadlyParticle, -3, -2, 1);
        Drop(Level(1).deadlyParticle, 0, -4, 1);
        Host.Run("wait 1");
        Assert.True(Playing(Host.Find("Left Satellite").GetComponent<SatelliteScript>().redAudio));
        // The bar maps lives onto 0.05 to 1. For 11 of 12 lives, 11/12 × 0.95 + 0.05 ≈ 0.9208.
        Assert.Equal(11 / 12f * 0.95f + 0.05f, Fill("Earth Bar"), 5);
        Assert.Equal(0, Level(1).particleRoot.transform.childCount);
    }

    [Fact]
    public void LastLifeEndsTheGameWithTheDeathScreen(){
        Play();
        Charge();
        Host.Run("key rightclick");
        // The energy particle at (0, 0) would still be falling when the game ends.
        Drop(Level(1).energyParticle, 0, 0, 1);
        Drop(Level(1).deadlyParticle, 0, -4, 12);
        Level(1).deadlyParticleProbability = 1;
        Assert.StartsWith(Death, Host.Run("wait 1"));
        Host.Run("wait 1");
        // After the death screen, the remaining particles are cleared and no new ones spawn, even
        // at probability 1.
        Assert.Equal(0, Level(1).particleRoot.transform.childCount);
        // The lasers fired before the end still bring the ship down, but not the big boss in.
        Assert.StartsWith(Death, Host.Run("wait 120"));
    }

    [Fact]
    public void RightClickFiresFromEverySatelliteOnlyWithFullEnergy(){
        Play();
        for (int i = 0; i < 7; i++){
            GameManagerScript.instance.IncreaseEnergy();
        }
        Assert.False(GameManagerScript.instance.IsEnoughEnergyToShoot());
        // At 7/8 energy, a right click fires nothing, and `UseAllEnergy` leaves the bar at 7/8.
        Assert.Contains("0 lasers", Host.Run("key rightclick"));
        GameManagerScript.instance.UseAllEnergy();
        Assert.Equal(7 / 8f, Fill("Energy Bar"));
        GameManagerScript.instance.IncreaseEnergy();
        Assert.Contains("Energy Bar 0.00", Host.Run("key rightclick"));
        Host.Run("wait 1");
        // Each laser turns from straight up toward the target at (0, 3): atan(3 / 5) from (-3, -2) and (3, -2).
        float[] turns = Engine.Objects.Where(o => o.GetComponent<LaserBeamParticle>() != null).Select(o => o.transform.rotation.eulerAngles.z).ToArray();
        // From (-3, -2) to (0, 3) is 3 across and 5 up, so the angle is atan(3/5) ≈ 30.96°.
        // Turning right gives a negative z, and the right satellite mirrors it.
        Assert.Equal(new[] { -30.96, 30.96 }, turns.Select(z => System.Math.Round(z, 2)));
    }

    [Fact]
    public void LasersWearTheShipDownAndItsDeathEndsTheLevel(){
        Play();
        Host.Run("drag Right Satellite 4 0");
        Charge();
        Host.Run("key rightclick");
        Host.Run("wait 25");
        // After 25 frames the ship is at half health: 0.5 × 0.95 + 0.05 = 0.525 on the boss bar.
        Assert.Equal(0.5f * 0.95f + 0.05f, Fill("Boss Bar"), 5);
        Level(1).energyParticleProbability = 1;
        // Ten frames later the ship is dead, the HUD and music are gone, and spawning stays off
        // even at probability 1.
        Assert.StartsWith("shown: \nmusic: \n", Host.Run("wait 10"));
        Assert.Equal(0, Level(1).particleRoot.transform.childCount);
    }

    [Fact]
    public void ShipDeathBringsLevelTwoWithTheSpareSatellites(){
        string shown = ReachLevelTwo();
        Assert.Contains("Boss Bar 1.00", shown);
        Assert.Contains("music: Boss 2\n", shown);
        // The spare satellites appear at (-1, -2) and (1, -2) and are listed alongside the new
        // boss's full bar.
        Assert.Contains("Spare Left Satellite (-1.00, -2.00), Spare Right Satellite (1.00, -2.00)", shown);
        Level(2).deadlyParticleProbability = 1;
        Host.Run("wait 1");
        Assert.Equal(1, Level(2).particleRoot.transform.childCount);
        Charge();
        // Four lasers fire: two from the main satellites and two from the spares.
        Assert.Contains("4 lasers", Host.Run("key rightclick"));
        GameObject spare = Host.Find("Spare Left Satellite");
        Engine.MouseDown(spare);
        Assert.True(spare.GetComponent<SatelliteScript>().hiddenLine.activeSelf);
    }

    [Fact]
    public void BigBossDeathWinsTheGame(){
        ReachLevelTwo();
        Charge();
        Host.Run("key rightclick");
        // Forty frames after a full shot in level two, the win screen and the soundtrack appear.
        Assert.StartsWith("shown: End Screen (WINSCREEN3), Restart\nmusic: Soundtrack\n", Host.Run("wait 40"));
    }

    [Fact]
    public void EscapeAndResumeEachBringTimeAndTheHudBack(){
        Play();
        // Escape shows the pause screen and sets `Time.timeScale` to 0.
        Assert.StartsWith("shown: Instruction Screen (GamePause), Restart, Resume\n", Host.Run("key escape"));
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("shown: " + Hud + "\n", Host.Run("click Resume"));
        Assert.Equal(1, Time.timeScale);
        Host.Run("key escape");
        // A second escape works like Resume, bringing back the HUD and a time scale of 1.
        Assert.StartsWith("shown: " + Hud + "\n", Host.Run("key escape"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartFromTheDeathOrPauseScreenGivesAFreshRunningGame(){
        SceneLoading kept = SceneLoading.instance;
        Play();
        LoseAllLives();
        Assert.StartsWith(Menu, Host.Run("click Restart"));
        Assert.Contains(Hud, Play());
        Host.Run("key escape");
        Assert.StartsWith(Menu, Host.Run("click Restart"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains(Hud, Play());
        // Restarting reloads the scene but keeps the first `SceneLoading`, and exactly one
        // instance remains among the objects.
        Assert.Same(kept, Engine.Objects.Select(o => o.GetComponent<SceneLoading>()).Single(s => s != null));
    }

    [Fact]
    public void SceneLoadingLoadsTheNamedScene(){
        Play();
        GameObject ship = Host.Find("Small Ship");
        SceneLoading.instance.LoadScene("Game");
        // Unity's overloaded `==` reports a destroyed object as null, which a plain reference
        // check would not.
        Assert.True(ship == null);
        Assert.StartsWith(Menu, Host.Run("wait 1"));
    }

    [Fact]
    public void QuitEndsTheGame(){
        bool quit = false;
        // `Application.quitting` is raised when the application quits, so the flag records the
        // Quit button's effect.
        Application.quitting += () => quit = true;
        Host.Run("click Quit");
        Assert.True(quit);
    }

    // The rules those tests rest on.

    [Fact]
    public void EscapeDoesNothingOnTheMenuOrOnceTheGameIsOver(){
        // On the menu, escape leaves the menu as it is.
        Assert.StartsWith(Menu, Host.Run("key escape"));
        Play();
        LoseAllLives();
        Host.Run("key escape");
        // After the game ends, escape does not pause, and time keeps running at 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GameOverInLevelTwoStopsTheBossTwoTrackAndALaserStillFlyingWinsNothing(){
        ReachLevelTwo();
        Charge();
        Host.Run("key rightclick");
        LoseAllLives();
        // Losing in level two brings the death screen and its music, replacing Boss 2. The laser
        // still in flight does not bring up the win screen.
        Assert.StartsWith(Death, Host.Run("wait 40"));
    }
}
