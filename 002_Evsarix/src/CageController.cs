/*
 * Drives the cage animation and its sounds around the start menu and the opening. Two audio
 * sources are kept in step: the object's own source, which plays the opening sound, and
 * audio_player, which Start creates when none is assigned and which stops whenever the player
 * starts an animation. Game state changes choose the behaviour: entering the start menu restores
 * volume and plays idle, the opening state plays the active animation and sound, and leaving the
 * start menu for any state but the opening mutes both sources. Animations play only for characters
 * that checkCanPlayAnimation accepts; for others the animation object is hidden.
 */
using UnityEngine;
using System.Collections;
using CYNEVEL;

public class CageController : MonoBehaviour {

    public AudioSource audio_player;

    public Animation ani;
    public string ac_opening_standBy = "opening_idle";
    public string ac_opening_standBy_player;
    /// <summary>
    /// Index of the last alternate idle played; it is reset to -1 by playIdle so that any index can
    /// follow.
    /// </summary>
    private int _lastAlternateIndex = -1;
    /// <summary>
    /// Its length sets the random range in playIdleAlternate, while the chosen index reads
    /// ani_opening_standBy_alternate, so that array needs at least as many entries.
    /// </summary>
    public string[] ac_opening_standBy_alternate;
    public string ani_opening_standby = "standby_0";
    public string[] ani_opening_standBy_alternate;
    private AudioClip ac_opening_active;
    private float _globalAudioVolume;
	private GameDataManager gameDataManager;
                
    #region singleton
    private static CageController _instance;

    public static CageController GetInstance()
    {
        return _instance;
    }
    #endregion
    
    void Awake()
    {
		gameDataManager = GameDataManager.GetInstance();

        _instance = this;        
        GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
        PlayerController.OnStartAnimation += onPlayerStartedAnimation;
    }

    void OnDestroy()
    {
        GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
        PlayerController.OnStartAnimation -= onPlayerStartedAnimation;
        PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
    }

    void HandleGameControllerOnGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
    {
        if (oldState == GameController.gameState.startMenu && newState != GameController.gameState.opening)
        {
            // Mutes both sources on any move out of the start menu except into the opening, which
            // needs its sound.
            this.audio.volume = audio_player.volume = 0;            
        }

        if (newState == GameController.gameState.startMenu)
        {
            this.audio.volume = audio_player.volume = _globalAudioVolume;
            playIdle();
        }else if (newState == GameController.gameState.opening){
            playActive();
        }
    }

    void Start()
    {        
        if (audio_player == null) { 
            audio_player = gameObject.AddComponent<AudioSource>(); 
            audio_player.loop = true;
            audio_player.playOnAwake = false;
            audio_player.Stop();
        }

        ac_opening_active 		= AudioContainer.getAudioClip("opening_active");

        _globalAudioVolume      = base.audio.volume = audio_player.volume = gameDataManager.GetSettingSoundVolume();
        PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
        // Started by name, so playIdle runs one frame later, after the first frame's Start calls
        // have run.
        StartCoroutine("startIdle");
    }

    IEnumerator startIdle()
    {
        yield return null;
        playIdle();
    }

    void onSoundVolumeChanged(float v)
    {
        // Updates only this object's source; audio_player keeps its volume until the next state
        // change.
        _globalAudioVolume = base.audio.volume = v;
    }

    void onPlayerStartedAnimation(string ani)
    {
        audio_player.Stop();
    }

    public void playIdle()
    {
        _lastAlternateIndex = -1;

        if (checkCanPlayAnimation())
        {
            if (!ani.gameObject.activeSelf) {
                ani.gameObject.SetActive(true);
            }

            ani.Stop();
            ani.CrossFade("standby_0");
        } else {
            ani.Stop();
            ani.gameObject.SetActive(false);
        }

		// The player model goes back to its standby clip whether or not the cage animation plays.
		GameController.GetInstance().playerController.animation.Stop();

		GameController.GetInstance().playerController.playAnimation(
			GameController.GetInstance().playerController.clipStandby.name, 1);
    }

    public void playIdleAlternate()
    {
        if (ac_opening_standBy_alternate.Length == 0)
            return;

        int index = UnityEngine.Random.Range(0, ac_opening_standBy_alternate.Length);
        // Shifts the draw down when it is not above the last index: with three entries and last
        // index 1, a draw of 1 becomes 0 and a draw of 0 becomes -1, which falls back to the plain
        // idle, while a draw of 2 stays 2.
        index = _lastAlternateIndex >= index ?  index-1 : index;
    
        
        if (index == -1)
        
        {
            this.playIdle();
            return;
        }
        _lastAlternateIndex = index;
        
        if (checkCanPlayAnimation())
        {
            if (!ani.gameObject.activeSelf) {
                ani.gameObject.SetActive(true);
            }

            ani.Stop();
            ani.CrossFade(ani_opening_standBy_alternate[index]);
        } else {
            ani.Stop();
            ani.gameObject.SetActive(false);
        }

        GameController.GetInstance().playerController.playAnimation(
                GameController.GetInstance().playerController.clipStandby.name, 1);
    }

    public void playActive()
    {
        if (checkCanPlayAnimation())
        {
            if (!ani.gameObject.activeSelf) {
                ani.gameObject.SetActive(true);
            }
            Debug.Log("play active");
            ani.CrossFade("active_0");
        } else {
            ani.Stop();
            ani.gameObject.SetActive(false);
        }

        // Plays the opening sound once from the start, replacing whatever the source was playing.
        audio.loop = false;
        base.audio.Stop();

        audio.clip = ac_opening_active;
        audio.Play();        
    }

    public void stop()
    {
        ani.Stop();
        base.audio.Stop();
    }

    public void turnOnAudio(bool b)
    {
        // A running fade is stopped first, so two fades never fight over the volume.
        StopCoroutine("turnOnAudioRoutine");
        StartCoroutine("turnOnAudioRoutine", b);
    }

    IEnumerator turnOnAudioRoutine(bool b)
    {
        if (!b)
        {            
            while (this.audio.volume > 0)
            {
                // Steps by 0.02 per frame, so a fade between 0 and 1 takes 50 frames; the last
                // step can overshoot, so the volume is set exactly after the loop.
                this.audio.volume -= 0.02f;
                yield return null;
            }
            this.audio.volume = 0;
        }
        else
        {            
            while (this.audio.volume < _globalAudioVolume)
            {
                this.audio.volume += 0.02f;
                yield return null;
            }
            this.audio.volume = _globalAudioVolume;            
        }       
    }

    bool checkCanPlayAnimation()
    {
        bool result = false;

        // Returns true for three listed character ids in one game series and for every character
        // in the other listed series; any other case returns false.
        if (GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run)
        {
			string currentChar = gameDataManager.GetCurrentCharacter();
			
			if (currentChar == "AstroBoy" || currentChar == "Atom2" || currentChar == "Atom3")
            {
                result = true;
                Debug.Log("can play animation atom");
            }
                
        }
        else if (GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.DcUniverse_Run)
        {
            result = true;
            Debug.Log("can play animation dc");
        }

        return result;
    }
} //class
