/*
 * Plays background music and sound effects through one persistent object that adds two
 * AudioSources at runtime. Scene loads pick a looping world track from the current stage's world
 * id. Other code calls the static methods with clip name strings. Every frame, the global listener
 * volume follows the sound toggle in game state. The first source carries music and one-shot
 * effects, and the second carries only the looping walk sound.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// The clips are assigned in the Inspector. Each field is reached through a fixed string in a
    /// static play method, so a new clip also needs a matching case there.
    /// </summary>
    [System.Serializable]
    public class AudioClips {
        public AudioClip level1;
        public AudioClip level2;
        public AudioClip level3;
        public AudioClip level4;
        public AudioClip level5;
        public AudioClip level6;
        public AudioClip level7;
        public AudioClip swing;
        public AudioClip unswing;
        public AudioClip plup;
        public AudioClip click;
        public AudioClip undo;
        public AudioClip hint;
        public AudioClip takeHint;
        public AudioClip clickDisable;
        public AudioClip clickBack;
        public AudioClip levelSelect;
        public AudioClip tileSlide;
        public AudioClip tileSelect;
        public AudioClip tileFall;
        public AudioClip fireworks;
        public AudioClip run;
        public AudioClip closeUp;
        public AudioClip star;
        public AudioClip rotateTile;
        public AudioClip assembleTile;
        public AudioClip freezeTile;
        public AudioClip tictac;
        public AudioClip magic;
        public AudioClip ninoWin;
        public AudioClip ninaWin;
        public AudioClip walk;
        public AudioClip medal;
    }

    public AudioClips audios = new AudioClips();

    /// <summary>
    /// Spawned from the "Audio" pool by the positional play methods, which fetch its AudioSource
    /// with GetComponent, so the prefab must carry one.
    /// </summary>
    public GameObject oneShotPrefab;

    //audio sources here
    static AudioSource _audio;
    /// <summary>
    /// A second source keeps the looping walk sound apart, so it can start and stop without
    /// touching the music clip on the first source.
    /// </summary>
    static AudioSource _audio2;

    private string currentSceneName;

    //singletonizer
    static AudioManager instance;

    /// <summary>
    /// The field is static, so this stops whichever source Start assigned last.
    /// </summary>
    void OnDisable() {
        _audio.Stop();
    }
    void Awake() {
        //keep this object across level loads
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// Publishes this component as the instance and adds both sources, so the scene object needs no
    /// AudioSource of its own. The static methods that check instance do nothing until this has
    /// run.
    /// </summary>
    void Start() {
        instance = this;
        _audio = gameObject.AddComponent<AudioSource>();
        _audio2 = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Unity passes the build index of the loaded scene. Indices 0, 1 and 2 end with no clip and
    /// stop the music. From 3 up, the track comes from the current stage's world id: IdWorld 4
    /// loops level4, while an id outside 1 to 7 leaves clip null.
    /// </summary>
    void OnLevelWasLoaded(int level) {

        AudioClip clip = null;

        if (level == 1 || level == 2) {
            clip = null;

        } else if (level >= 3) {

            switch(GameManager.State.Stages[GameManager.State.CurrentStageID].IdWorld) {
                case 1:
                    clip = audios.level1;
                    break;
                case 2:
                    clip = audios.level2;
                    break;
                case 3:
                    clip = audios.level3;
                    break;
                case 4:
                    clip = audios.level4;
                    break;
                case 5:
                    clip = audios.level5;
                    break;
                case 6:
                    clip = audios.level6;
                    break;
                case 7:
                    clip = audios.level7;
                    break;
            }
        }

        // A clip left unassigned in the Inspector is also null here, so it silences the music
        // instead of keeping the previous track.
        if (clip != null) {
            _audio.clip = clip;
            _audio.loop = true;
            _audio.Play();
        } else {
            _audio.Stop();
        }
        

    }

    /// <summary>
    /// Matches "Level1" to "Level7". An unknown name changes nothing, so Play restarts the source's
    /// current clip from the beginning.
    /// </summary>
    public static void PlayLoopBGM(string clip) {
        if(!GameManager.State.SfxOnOff)
            return;

        if (!instance) {
            return;
        }

        switch(clip) {
            case "Level1":
                _audio.clip = instance.audios.level1;
                break;
            case "Level2":
                _audio.clip = instance.audios.level2;
                break;
            case "Level3":
                _audio.clip = instance.audios.level3;
                break;
            case "Level4":
                _audio.clip = instance.audios.level4;
                break;
            case "Level5":
                _audio.clip = instance.audios.level5;
                break;
            case "Level6":
                _audio.clip = instance.audios.level6;
                break;
            case "Level7":
                _audio.clip = instance.audios.level7;
                break;
        }

        _audio.loop = true;
        _audio.Play();

    }

    public static void StopBGM() {
        _audio.Stop();
    }

    /// <summary>
    /// The toggle works through the global listener volume, so it mutes pooled and one-shot sounds
    /// as well as the two managed sources.
    /// </summary>
    void Update() {
        if (GameManager.State.SfxOnOff)
            AudioListener.volume = 1f;
        else
            AudioListener.volume = 0f;


        // In scenes whose name contains "Level", this check runs every frame. Music started while
        // the win or game over state holds is therefore stopped again on the next frame.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("Level"))
            if(GameManager.State.ShowWin || GameManager.State.IsGameOver)
                _audio.Stop();
    }

    public static void Play3D(string _clip, Vector3 position) {
        AudioClip clip = new AudioClip();

        if (clip == null) {
            return;
        }

        GameObject obj = PoolManager.Pools["Audio"].Spawn(instance.oneShotPrefab, position, Quaternion.identity);
        AudioSource source = obj.GetComponent<AudioSource>();
        source.clip = clip;
        source.Play();

        //despawn object
        PoolManager.Pools["Audio"].Despawn(obj, clip.length);

    }
    public static void _Play2D(string _clip) {
        AudioClip clip = new AudioClip();

        if (clip == null) {
            return;
        }

        GameObject obj = PoolManager.Pools["Audio"].Spawn(instance.oneShotPrefab, Vector3.zero, Quaternion.identity);
        AudioSource source = obj.GetComponent<AudioSource>();
        source.volume = 0.3f;
        source.PlayOneShot(clip);

        //despawn object
        PoolManager.Pools["Audio"].Despawn(obj, clip.length);

    }

    /// <summary>
    /// Only "Walk" is matched. Any other name keeps the second source's current clip and loops it.
    /// </summary>
    public static void PlayLoop2D(string clip) {
        if(!GameManager.State.SfxOnOff)
            return;

        if (!instance) {
            return;
        }

        switch(clip) {
            case "Walk":
                _audio2.clip = instance.audios.walk;
                break;
        }

        _audio2.loop = true;
        _audio2.Play();

    }

    public static void StopLoop2D() {
        if (!instance) {
            return;
        }

        // Clearing the clip means a later PlayLoop2D with an unmatched name plays nothing instead
        // of resuming the old loop.
        _audio2.clip = null;
        _audio2.Stop();
    }

    /// <summary>
    /// PlayOneShot layers the effect over the music without replacing the looping clip. Names must
    /// match exactly, so an unknown name plays nothing.
    /// </summary>
    public static void Play2D(string clip) {
        if(!GameManager.State.SfxOnOff)
            return;

        if (!instance) {
            return;
        }

        switch(clip) {
            case "Swing":
                _audio.PlayOneShot(instance.audios.swing);
                break;
            case "Unswing":
                _audio.PlayOneShot(instance.audios.unswing);
                break;
            case "Plup":
                _audio.PlayOneShot(instance.audios.plup);
                break;
            case "Click":
                _audio.PlayOneShot(instance.audios.click);
                break;
            case "Undo":
                _audio.PlayOneShot(instance.audios.undo);
                break;
            case "Hint":
                _audio.PlayOneShot(instance.audios.hint);
                break;
            case "TakeHint":
                _audio.PlayOneShot(instance.audios.takeHint);
                break;
            case "LevelSelect":
                _audio.PlayOneShot(instance.audios.levelSelect);
                break;
            case "ClickDisable":
                _audio.PlayOneShot(instance.audios.clickDisable);
                break;
            case "ClickBack":
                _audio.PlayOneShot(instance.audios.clickBack);
                break;
            case "TileSlide":
                _audio.PlayOneShot(instance.audios.tileSlide);
                break;
            case "TileSelect":
                _audio.PlayOneShot(instance.audios.tileSelect);
                break;
            case "TileFall":
                _audio.PlayOneShot(instance.audios.tileFall);
                break;
            case "Fireworks":
                _audio.PlayOneShot(instance.audios.fireworks);
                break;
            case "Run":
                _audio.PlayOneShot(instance.audios.run);
                break;
            case "CloseUp":
                _audio.PlayOneShot(instance.audios.closeUp);
                break;
            case "Star":
                _audio.PlayOneShot(instance.audios.star);
                break;
            case "RotateTile":
                _audio.PlayOneShot(instance.audios.rotateTile);
                break;
            case "AssembleTile":
                _audio.PlayOneShot(instance.audios.assembleTile);
                break;
            case "FreezeTile":
                _audio.PlayOneShot(instance.audios.freezeTile);
                break;
            case "TicTac":
                _audio.PlayOneShot(instance.audios.tictac);
                break;
            case "Magic":
                _audio.PlayOneShot(instance.audios.magic);
                break;
            case "NinoWin":
                _audio.PlayOneShot(instance.audios.ninoWin);
                break;
            case "NinaWin":
                _audio.PlayOneShot(instance.audios.ninaWin);
                break;
            case "Medal":
                _audio.PlayOneShot(instance.audios.medal);
                break;
        }

        

    }

}
