/*
 * Shows and hides the menu, HUD and overlay screens in answer to game events, and fills the health
 * and energy bars from the fractions it receives. It also starts and stops the music for each
 * phase through AudioManager. One full-screen image object is shared by instructions, credits and
 * pause, and another by the win and death screens. Each event method switches a fixed set of
 * objects on or off, and the pairs BackToMenu and Unpause undo what their opening calls show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than in Awake.
    /// </summary>
    public static UIManager instance;
    public GameObject healthBarBoss, healthBarEarth, energyBar, emptyEnergyBar;
    private Image healthBarBossImage, healthBarEarthImage, energyBarImage;
    public GameObject endScreen, instructionScreen;
    private Sprite winScreenImage, deathScreenImage, instructionsImage, pauseImage, creditsImage;
    public GameObject playButton, restartButton, quitButton, instructionButton, creditsButton, backToMenuButton, tryAgainButton, resumeButton, greenLight,
    title, titleBackground, messageIcon, messageText, messageBackground;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null){
            instance = this;
        } else {
            Destroy(gameObject);
        }
        // Sprites are loaded by name from a Resources folder.
        winScreenImage = Resources.Load<Sprite>("WINSCREEN3");
        deathScreenImage = Resources.Load<Sprite>("DeathScreen2");
        instructionsImage = Resources.Load<Sprite>("InstructionsScreen");
        pauseImage = Resources.Load<Sprite>("GamePause");
        creditsImage = instructionsImage;
        // The gameplay HUD and the secondary buttons start hidden, and the main menu buttons stay
        // visible.
        healthBarBoss.SetActive(false);
        healthBarEarth.SetActive(false);
        energyBar.SetActive(false);
        emptyEnergyBar.SetActive(false);
        endScreen.SetActive(false);
        instructionScreen.SetActive(false);
        restartButton.SetActive(false);
        creditsButton.SetActive(false);
        tryAgainButton.SetActive(false);
        backToMenuButton.SetActive(false);
        resumeButton.SetActive(false);
        healthBarBossImage = healthBarBoss.GetComponent<Image>();
        // Both health bars start full and the energy bar starts empty.
        healthBarBossImage.fillAmount = 1;
        healthBarEarthImage = healthBarEarth.GetComponent<Image>();
        healthBarEarthImage.fillAmount = 1;
        energyBarImage = energyBar.GetComponent<Image>();
        energyBarImage.fillAmount = 0;
        greenLight.SetActive(false);

        // Menu music starts here and stops in OnGameStart.
        AudioManager.instance.MenuPlay();
    }

    /// <summary>
    /// Clears the menu when Play is pressed. The HUD appears later, in OnGameStartActually, once
    /// the camera intro has finished.
    /// </summary>
    public void OnGameStart(){
        playButton.SetActive(false);
        title.SetActive(false);
        titleBackground.SetActive(false);
        quitButton.SetActive(false);
        instructionButton.SetActive(false);
        AudioManager.instance.MenuStop();
    }

    public void OnGameStartActually(){
        healthBarBoss.SetActive(true);
        healthBarEarth.SetActive(true);
        energyBar.SetActive(true);
        emptyEnergyBar.SetActive(true);
        AudioManager.instance.Boss1Play();
    }

    /// <summary>
    /// Hides the HUD and stops the first boss's music when a boss is killed.
    /// </summary>
    public void OnBossFinished(){
        healthBarBoss.SetActive(false);
        healthBarEarth.SetActive(false);
        energyBar.SetActive(false);
        emptyEnergyBar.SetActive(false);
        AudioManager.instance.Boss1Stop();
    }

    public void OnSecondBossArrived(){
        // The boss bar still shows the last boss's minimum fill, so it is reset to full for the
        // new boss.
        healthBarBossImage.fillAmount = 1;
        healthBarBoss.SetActive(true);
        healthBarEarth.SetActive(true);
        energyBar.SetActive(true);
        emptyEnergyBar.SetActive(true);
        AudioManager.instance.Boss2Play();
    }

    public void OnGameOver(){
        // Stops the track that was started last, so this works whichever boss was playing.
        AudioManager.instance.CurrentStop();
        endScreen.GetComponent<Image>().sprite = deathScreenImage;
        endScreen.SetActive(true);
        restartButton.SetActive(true);
        AudioManager.instance.DeathPlay();
        healthBarBoss.SetActive(false);
        healthBarEarth.SetActive(false);
        energyBar.SetActive(false);
        emptyEnergyBar.SetActive(false);
    }

    public void OnGameWon(){
        // A win comes only from killing the BigBoss, whose music is the second boss track.
        AudioManager.instance.Boss2Stop();
        endScreen.GetComponent<Image>().sprite = winScreenImage;
        endScreen.SetActive(true);
        restartButton.SetActive(true);
        AudioManager.instance.SoundtrackPlay();
        healthBarBoss.SetActive(false);
        healthBarEarth.SetActive(false);
        energyBar.SetActive(false);
        emptyEnergyBar.SetActive(false);
    }

    public void ShowInstructions(){
        playButton.SetActive(false);
        title.SetActive(false);
        titleBackground.SetActive(false);
        quitButton.SetActive(false);
        instructionButton.SetActive(false);
        backToMenuButton.SetActive(true);
        // Instructions and credits share instructionScreen and swap only its sprite. BackToMenu
        // hides it again.
        instructionScreen.GetComponent<Image>().sprite = instructionsImage;
        instructionScreen.SetActive(true);
    }

    public void ShowCredits(){
        playButton.SetActive(false);
        title.SetActive(false);
        titleBackground.SetActive(false);
        quitButton.SetActive(false);
        instructionButton.SetActive(false);
        backToMenuButton.SetActive(true);
        instructionScreen.GetComponent<Image>().sprite = creditsImage;
        instructionScreen.SetActive(true);
    }

    public void BackToMenu(){
        playButton.SetActive(true);
        title.SetActive(true);
        titleBackground.SetActive(true);
        quitButton.SetActive(true);
        instructionButton.SetActive(true);
        backToMenuButton.SetActive(false);
        instructionScreen.SetActive(false);
    }

    public void OnEnergyChange(float energyPct){
        energyBarImage.fillAmount = energyPct;
        // The green light turns on when the bar is full, for example at 8 of 8 energy, and turns
        // off again below that.
        if (energyPct >= 1 && !greenLight.activeSelf){
            greenLight.SetActive(true);
        }
        if (energyPct < 1){
            greenLight.SetActive(false);
        }
    }

    public void OnDamageTakenChange(float hpLeftPct){
        // Maps the range 0–1 onto 0.05–1, so the bar never empties completely. For example, 6 of
        // 12 lives gives 0.5 × 0.95 + 0.05 = 0.525, and 0 lives gives 0.05.
        healthBarEarthImage.fillAmount = hpLeftPct * 0.95f + 0.05f;
    }

    public void OnDamageGivenChange(float hpLeftPct){
        // Uses the same mapping as the Earth bar. For example, 10 of 20 boss health gives 0.525.
        healthBarBossImage.fillAmount = hpLeftPct * 0.95f + 0.05f;
    }

    public void OnPause(){
        restartButton.SetActive(true);
        resumeButton.SetActive(true);
        // Pause reuses instructionScreen with the pause sprite and hides the HUD underneath it.
        instructionScreen.GetComponent<Image>().sprite = pauseImage;
        instructionScreen.SetActive(true);
        healthBarBoss.SetActive(false);
        healthBarEarth.SetActive(false);
        energyBar.SetActive(false);
        emptyEnergyBar.SetActive(false);

    }

    public void Unpause(){
        // Undoes OnPause by hiding the overlay and its buttons and bringing back the HUD.
        restartButton.SetActive(false);
        resumeButton.SetActive(false);
        instructionScreen.SetActive(false);
        healthBarBoss.SetActive(true);
        healthBarEarth.SetActive(true);
        energyBar.SetActive(true);
        emptyEnergyBar.SetActive(true);

    }
}
