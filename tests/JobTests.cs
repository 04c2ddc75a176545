using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, each on a fresh start of the example's scene.
/// </summary>
public class JobTests
{
    const string Menu = "shown: Title Background, Title, Play, Instructions, Quit\nmusic: Menu\n";
    const string Hud = "Boss Bar 1.00, Earth Bar 1.00, Empty Energy Bar, Energy Bar 0.00";

    public JobTests(){
        Host.Start();
    }

    static LevelOneScene Level(int number){
        return Host.Find("Level " + number).GetComponent<LevelOneScene>();
    }

    static string Play(){
        Host.Run("click Play");
        return Host.Run("wait 60");
    }

    static void Charge(){
        for (int i = 0; i < 8; i++){
            GameManagerScript.instance.IncreaseEnergy();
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
    public void ShipDeathBringsLevelTwoWithTheSpareSatellites(){
        Level(2).deadlyParticleProbability = 1;
        string shown = ReachLevelTwo();
        Assert.Contains("Boss Bar 1.00", shown);
        Assert.Contains("music: Boss 2\n", shown);
        Assert.Contains("Spare Left Satellite (-1.00, -2.00), Spare Right Satellite (1.00, -2.00)", shown);
        Assert.True(Level(2).particleRoot.transform.childCount > 0);
        Charge();
        Assert.Contains("4 lasers", Host.Run("key rightclick"));
        GameObject spare = Host.Find("Spare Left Satellite");
        Engine.MouseDown(spare);
        Assert.True(spare.GetComponent<SatelliteScript>().hiddenLine.activeSelf);
    }

    [Fact]
    public void EscapeAndResumeEachBringTimeAndTheHudBack(){
        Play();
        Assert.StartsWith("shown: Instruction Screen (GamePause), Restart, Resume\n", Host.Run("key escape"));
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("shown: " + Hud + "\n", Host.Run("click Resume"));
        Assert.Equal(1, Time.timeScale);
        Host.Run("key escape");
        Assert.StartsWith("shown: " + Hud + "\n", Host.Run("key escape"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartFromTheDeathOrPauseScreenGivesAFreshRunningGame(){
        SceneLoading kept = SceneLoading.instance;
        Play();
        for (int i = 0; i < 12; i++){
            GameManagerScript.instance.LifeDown();
        }
        Assert.StartsWith(Menu, Host.Run("click Restart"));
        Assert.Contains(Hud, Play());
        Host.Run("key escape");
        Assert.StartsWith(Menu, Host.Run("click Restart"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains(Hud, Play());
        Assert.Same(kept, Engine.Objects.Select(o => o.GetComponent<SceneLoading>()).Single(s => s != null));
    }
}
