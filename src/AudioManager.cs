/*
 * Keeps one AudioSource per music track, taken from five assigned GameObjects, and exposes play
 * and stop calls for each track through a static instance. Start silences every track, so music
 * begins only when another script asks for it. Play also records the source it started as the
 * current track, which lets a caller stop whatever is playing without knowing which track that is.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public GameObject menu, boss1, boss2, death, soundtrack;
    private AudioSource menuMusic, boss1Music, boss2Music, deathMusic, soundtrackMusic, currentMusic;

    void Awake(){
        if (instance == null){
            instance = this;
        } else {
            Destroy(gameObject);
        }
        menuMusic = menu.GetComponent<AudioSource>();
        boss1Music = boss1.GetComponent<AudioSource>();
        boss2Music = boss2.GetComponent<AudioSource>();
        deathMusic = death.GetComponent<AudioSource>();
        soundtrackMusic = soundtrack.GetComponent<AudioSource>();
    }

    void Start()
    {
        // Silences every track at startup, so a source set to play when it loads stays quiet until
        // one of the Play methods is called.
        menuMusic.Stop();
        boss1Music.Stop();
        boss2Music.Stop();
        deathMusic.Stop();
        soundtrackMusic.Stop();
    }
    
    public void MenuPlay(){
        Play(menuMusic);
    }

    public void MenuStop(){
        Stop(menuMusic);
    }

    public void Boss1Play(){
        Play(boss1Music);
    }

    public void Boss1Stop(){
        Stop(boss1Music);
    }

    public void Boss2Play(){
        Play(boss2Music);
    }

    public void Boss2Stop(){
        Stop(boss2Music);
    }

    public void DeathPlay(){
        Play(deathMusic);
    }

    public void DeathStop(){
        Stop(deathMusic);
    }

    public void SoundtrackPlay(){
        Play(soundtrackMusic);
    }

    public void SoundtrackStop(){
        Stop(soundtrackMusic);
    }

    /// <summary>
    /// Replays whichever source was started last through Play.
    /// </summary>
    public void CurrentPlay(){
        Play(currentMusic);
    }

    public void CurrentStop(){
        Stop(currentMusic);
    }
    public void Play(AudioSource audio){
        audio.Play();
        // Recorded so that UIManager.OnGameOver can stop the running boss track through
        // CurrentStop, whichever boss it belongs to.
        currentMusic = audio;
    }

    /// <summary>
    /// Leaves currentMusic on the last source started, so CurrentStop after another Stop still has a
    /// track to stop.
    /// </summary>
    public void Stop(AudioSource audio){
        audio.Stop();
    }
}
