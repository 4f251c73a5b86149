/*
 * Plays background music and sets its pitch, driven by game events and a per-frame Update. Awake
 * registers handlers on game and road events, creates a separate source for UI sounds and starts
 * the looping title theme; OnDestroy removes the same handlers. The handlers do not swap tracks
 * directly: they set _nextMusic and raise the fade-out flag, and Update fades the current track
 * out, swaps in the next clip, then fades it back in to the music volume setting. Pitch eases
 * toward goalPitch each frame, and goalPitch is set continuously, once per clip loop or on each
 * theme change, depending on the flags.
 */
using UnityEngine;

using CYNEVEL;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour {    
    /// <summary>
    /// Update checks the continuous mode before the progressive one, so with both set only the
    /// continuous mode runs; the per-stage mode acts only in onThemeChangeCompleted.
    /// </summary>
    public bool setPitchContinuously = false;    
    public bool setPitchProgressively = false;        
    public bool setPitchPerStage = false;    

    public bool SetPitchContinuously
    {
        get { return setPitchContinuously; }
        set { setPitchContinuously = value; }
    }

    public bool SetPitchProgressively
    {
        get { return setPitchProgressively; }
        set { setPitchProgressively = value; }
    }

    public bool SetPitchPerStage
    {
        get { return setPitchPerStage; }
        set { setPitchPerStage = value; }
    }

    /// <summary>
    /// In progressive mode, the largest pitch rise allowed at one loop of the clip; the goal is
    /// clamped to the current pitch plus this value.
    /// </summary>
    public float maxPitchChangePerProgress = 0.2f;
    public float maxPitch = 1.5f;
    /// <summary>
    /// Update scales this by 0.001 and by the frame time, so pitch follows the goal slowly: with 25
    /// at 60 frames a second, each frame closes about 0.04% of the gap.
    /// </summary>
    public float pitchLerp = 25;

    public float MaxPitch
    {
        get { return maxPitch; }
        set { maxPitch = value; }
    }

    public float PitchLerp
    {
        get { return pitchLerp; }
        set { pitchLerp = value; }
    }

    private float goalPitch = 1f;

    public AudioSource uiAudio;

    public AudioSource secondAudioTrack;
    
    public string charShopMusic;
    public string titleMusic = string.Empty;
    public float menuMusicLerp = 3;
    public float gameMusicLerp = 1;
    /// <summary>
    /// Fade speed used by both fades; it is set to gameMusicLerp when a run is prepared and to
    /// menuMusicLerp on the menu transitions.
    /// </summary>
    private float _musicLerp = 1;

    private GameDataManager gameDataManager;

    //status
    private bool _isFadingOutMusic = false;
    private bool _isFadingInMusic = false;
    private int _nextThemeMusicIndex;
    /// <summary>
    /// Name of the clip to swap in when the fade-out ends; it is not cleared after use.
    /// </summary>
    private string _nextMusic;

    /// <summary>
    /// Share of the current clip played since the last progressive pitch step; it wraps past 1.
    /// </summary>
    private float progress;

    private static AudioController _instance;

    void Awake()
    {
        gameDataManager = GameDataManager.GetInstance();

        _instance = this;

        GameController.OnPrepareRun += onPrepareRun;
        RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
        GameController.OnGameFinishedDistance += onGameFinishedDistance;
        GameController.OnGameStateChanged += onGameStateChanged;

        // Replaces any inspector value with a new source on this object, so UI one-shots stay
        // apart from the music source.
        uiAudio = gameObject.AddComponent<AudioSource>();

        PlayTitleTheme();
    }

    void OnDestroy()
    {
        GameController.OnPrepareRun -= onPrepareRun;
        RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
        GameController.OnGameFinishedDistance -= onGameFinishedDistance;
        GameController.OnGameStateChanged -= onGameStateChanged;
    }
	
	private void Start()
	{
	
	}

    /// <summary>
    /// Sets the title clip and volume, then restarts it looping; the fade flags are left as they
    /// are.
    /// </summary>
    private void PlayTitleTheme()
    {
        audio.volume = gameDataManager.GetSettingMusicVolume();
        audio.clip = AudioContainer.getAudioClip(titleMusic);
        audio.Stop();
        audio.loop = true;
        audio.Play();      
    }

    void Update()
    {
        // Fade-out runs before fade-in, so on the frame that swaps the clip the new track already
        // starts rising.
        fadeOutMusic();
        fadeInMusic();

        if (setPitchContinuously && GameController.GetInstance().currentGameState == GameController.gameState.playing) {
            // Maps player speed onto pitch: with maxPitch 1.5, start speed 10, max speed 30 and
            // speed 20, the ratio (30-20)/(30-10) is 0.5, giving 1 + 0.5*0.5 = 1.25; start speed
            // gives 1 and max speed gives maxPitch.
            this.goalPitch = 1 + (this.maxPitch-1)*(1 - (GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerController.playerSpeed)/(GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart));
        }else if (setPitchProgressively && audio.isPlaying){
            // Adds the share of the clip played this frame; clip length divided by pitch is the
            // real play time, so a 60 s clip at pitch 1.2 wraps after 50 s.
            this.progress += Time.deltaTime / (this.audio.clip.length / this.audio.pitch);
            if (this.progress > 1f){
                this.progress -= 1f;
                if( GameController.GetInstance().currentGameState == GameController.gameState.playing ) {
                    this.goalPitch = 1 + (this.maxPitch-1)*(1 - (GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerController.playerSpeed)/(GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart));
                    // Limits each step: from pitch 1.1 with the default 0.2, the goal can reach at
                    // most 1.3, and it never drops below 1.
                    this.goalPitch = Mathf.Clamp(this.goalPitch, 1f, this.audio.pitch + this.maxPitchChangePerProgress);
                }
            }
        }
        if (this.audio.pitch != this.goalPitch && this.audio.isPlaying){
            this.audio.pitch = Mathf.Lerp(this.audio.pitch, this.goalPitch, Time.deltaTime * 0.001f * this.pitchLerp);
        }
    }
    
    #region fadeMusic
    private void fadeOutMusic()
    {
        if (!_isFadingOutMusic)
        {
            return;
        }

        // Lerp only approaches 0, so the fade ends at 0.1 and the volume is then forced to 0.
        if (this.audio.volume > 0.1f)
        {
            this.audio.volume = Mathf.Lerp(this.audio.volume, 0, Time.deltaTime * _musicLerp);            
        }
        else
        {
            // With no next track the fade just ends, and the current clip keeps playing at volume
            // 0.
            if (!string.IsNullOrEmpty(_nextMusic))
            {   
                this.audio.clip = AudioContainer.getMusic(_nextMusic);
                this.audio.Play();
                _isFadingInMusic = true;
            }
            _isFadingOutMusic = false;
            this.audio.volume = 0;
        }
    }

    private void fadeInMusic()
    {
        if (!_isFadingInMusic)
        {
            return;
        }

        float volumeMusic = gameDataManager.GetSettingMusicVolume();

        // Stops within 0.01 of the setting and snaps to it, because Lerp would only approach it.
        if (this.audio.volume <= (volumeMusic-0.01f))
        {
            this.audio.volume = Mathf.Lerp(this.audio.volume, volumeMusic, Time.deltaTime * _musicLerp);
        } else {
            this.audio.volume = volumeMusic;

            _isFadingInMusic = false;
        }
    } 

    #endregion

    #region event handlers

    private void onPrepareRun()
    {
        _isFadingInMusic = false;
        _isFadingOutMusic = false;

        // Resets pitch and loop progress so a run starts at normal speed, and drops any pending
        // fade so it cannot replace the run music.
        this.audio.pitch = 1f;
        this.goalPitch = 1f;
        this.progress = 0f;

        _musicLerp = gameMusicLerp;

        this.audio.volume = gameDataManager.GetSettingMusicVolume();
		this.audio.clip = AudioContainer.getMusic(RoadController.GetInstance().roadThemes[0].BGM);
        this.audio.Stop();

        this.audio.Play();
    }

    private void onGameStateChanged(GameController.gameState lastGameState, GameController.gameState currentGameState)
    {
        Debug.Log(" onGameStateChanged  lastGameState " + lastGameState +" currentGameState: " + currentGameState);

        // These branches are not exclusive: entering startMenu from pauseMenu calls PlayTitleTheme
        // twice, and the fade checks below then compare against the clip it just set.
        if (lastGameState == GameController.gameState.pauseMenu &&  currentGameState == GameController.gameState.startMenu)
        {
            PlayTitleTheme();
        }

        if (currentGameState == GameController.gameState.startMenu)
        {
            PlayTitleTheme();
        }

        if (currentGameState == GameController.gameState.gameOver)
        {
            PlayTitleTheme();
      
        }

        // The fade starts only when another clip is playing; if titleMusic is empty, the fade
        // still starts but _nextMusic keeps its earlier value.
        if (lastGameState == GameController.gameState.missionReport)
        {
            _musicLerp = menuMusicLerp;

            if (this.audio.clip != null && this.audio.clip.name != this.titleMusic)
            {
                _isFadingInMusic = false;
                _isFadingOutMusic = true;

                if (!string.IsNullOrEmpty(this.titleMusic))
                {
                    _nextMusic = titleMusic;
                }
            }
            
        }

        if (currentGameState == GameController.gameState.startMenu)
        {
            _musicLerp = menuMusicLerp;

            if (this.audio.clip != null && this.audio.clip.name != this.titleMusic)
            {
                _isFadingInMusic = false;
                _isFadingOutMusic = true;

                if (!string.IsNullOrEmpty(this.titleMusic))
                {
                    _nextMusic = titleMusic;
                }                
            }        
        }

        if (currentGameState == GameController.gameState.characterStore)
        {
            // Fades to the shop music only when it is set and differs from the current clip, so
            // re-entering the store does not restart it.
            if (!string.IsNullOrEmpty(this.charShopMusic)  
                && this.audio.clip != null && this.audio.clip.name != this.charShopMusic)
            {
                _musicLerp = menuMusicLerp;

                _isFadingInMusic = false;
                _isFadingOutMusic = true;
                _nextMusic = charShopMusic;
            }  
        }
    }

    private void onThemeChangeCompleted(RoadTheme rt){
        // A fade starts only when no clip is set or the completed theme's BGM differs from the
        // current clip name; the next track is looked up through the theme's index.
        if (this.audio.clip == null || rt.BGM != this.audio.clip.name) {
            this._nextMusic = RoadController.GetInstance().roadThemes[rt.themeIndex].BGM;
            _isFadingOutMusic = true;
            _isFadingInMusic = false;
        }
        if (setPitchPerStage) {
			this.goalPitch = 1 + (this.maxPitch-1)*(1 - (GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerController.playerSpeed)/(GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart));
        }
    }
    
    private void onGameFinishedDistance(int obj)
    {        
    }

    #endregion

    public static AudioController GetInstance()
    {
        return _instance;
    }

	private void play_ui_on_off_items() {
		// Plays the one-shot at the sound-effect volume setting, not at the music volume.
		uiAudio.volume = gameDataManager.GetSettingSoundVolume();
		uiAudio.PlayOneShot(AudioContainer.getAudioClip("ui_on_off_items"));
	}
}
