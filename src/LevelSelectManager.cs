/*
 * Builds the level-select screen for the current stage. Each entry in levels gets its number, a
 * sprite from its LevelProps record (cleared with a star sprite, unlocked, or left as is) and a
 * click handler that either loads the level or plays a locked sound. Records are matched by the
 * name "Level-{stage}-{n}". Level 1 gets a record on its first visit, and level 2 gets one once
 * level 1 is complete and the stage is unlocked. Every scene change goes through LoadSceneAsync,
 * which sets isLoading, animates the UI out, saves, and activates the new scene once loading
 * reaches 0.9.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class LevelSelectManager : MonoBehaviour
{
    public List<Transform> levels;
    public Button back;
    public Text stageName;
    public GameObject loading;
    public Image background;
    public List<Color> colors;

    [System.Serializable]
    public class LevelIcons
    {
        public Sprite unlock;
        public Color color;
        public Sprite cleared;
        public Sprite star1;
        public Sprite star2;
        public Sprite star3;
    }

    public LevelIcons icons = new LevelIcons();

    private bool isLoading;



    public void Awake()
    {
        // Awake runs even on a disabled component, so the GUI animation settings apply only when
        // it is enabled, while DataManager.Load runs either way.
        if (this.enabled)
        {
            GUIAnimSystem.Instance.m_AutoAnimation = false;
            GUIAnimSystem.Instance.m_GUISpeed = 4f;
        }
        DataManager.Load();
    }


    void Start()
    {

        // colors is indexed by IdWorld - 1, so world 1 uses colors[0].
        background.color = colors[(GameManager.State.Stages[GameManager.State.CurrentStageID].IdWorld - 1)];

        loading.SetActive(false);

        stageName.text = I2.Loc.ScriptLocalization.Get("Stage") + " " + GameManager.State.Stages[GameManager.State.CurrentStageID].Name;

        int actualLevelID = GameManager.State.LevelProps.FindIndex(item => item.Name.Equals("Level-" + GameManager.State.CurrentStageID + "-1"));
        for (int i = 0; i < levels.Count; i++)
        {

            // For stage 3 and i = 1 this is "Level-3-2".
            var currentLevelName = "Level-" + GameManager.State.CurrentStageID + "-" + (i + 1);
            var currentLevelPropsId = GameManager.State.LevelProps.FindIndex(item => item.Name.Equals(currentLevelName));

            // Collects every descendant whose name contains "Stars"; only the first is given a
            // sprite.
            var stars = levels[i].GetComponentsInChildren<Transform>().Where(g => g.name.Contains("Stars")).ToList();
            var btnLevelSelected = levels[i].GetComponentInChildren<Button>();
            btnLevelSelected.GetComponentInChildren<Text>().text = (i + 1) + "";
            btnLevelSelected.GetComponentInChildren<Text>().color = Color.white;
            // A missing record for the first level is created as unlocked, so after this step the
            // first level of a stage has a record.
            if (i == 0 && currentLevelPropsId < 0)
            {
                GameManager.State.LevelProps.Add(new LevelProps() { Name = currentLevelName, LevelUnlock = true });
                currentLevelPropsId = GameManager.State.LevelProps.FindIndex(item => item.Name.Equals(currentLevelName));
            }

            // Level 2 is opened only when level 1's record exists and is complete, level 2 has no
            // record yet, and the stage is unlocked.
            if (i == 1 && actualLevelID >= 0 && GameManager.State.LevelProps[actualLevelID].LevelComplete && currentLevelPropsId < 0 && GameManager.State.Stages[GameManager.State.CurrentStageID].Unlock)
            {
                GameManager.State.LevelProps.Add(new LevelProps() { Name = currentLevelName, LevelUnlock = true });
                currentLevelPropsId = GameManager.State.LevelProps.FindIndex(item => item.Name.Equals(currentLevelName));
            }

            // Levels without an entry only play the disabled click, so they stay locked.
            if (currentLevelPropsId < 0)
            {
                btnLevelSelected.onClick.AddListener(PlaySoundLevelLocked);
            }
            else
            {
                // Completion is checked before unlock. A star count outside 1 to 3 leaves the star
                // sprite unchanged.
                if (GameManager.State.LevelProps[currentLevelPropsId].LevelComplete)
                {
                    if (GameManager.State.LevelProps[currentLevelPropsId].Stars == 1)
                    {
                        stars[0].GetComponent<Image>().sprite = icons.star1;
                    }
                    else if (GameManager.State.LevelProps[currentLevelPropsId].Stars == 2)
                    {
                        stars[0].GetComponent<Image>().sprite = icons.star2;
                    }
                    else if (GameManager.State.LevelProps[currentLevelPropsId].Stars == 3)
                    {
                        stars[0].GetComponent<Image>().sprite = icons.star3;
                    }

                    btnLevelSelected.GetComponent<Image>().sprite = icons.cleared;
                }
                else if (GameManager.State.LevelProps[currentLevelPropsId].LevelUnlock)
                {
                    btnLevelSelected.GetComponent<Image>().sprite = icons.unlock;
                    btnLevelSelected.GetComponentInChildren<Text>().color = icons.color;
                }
                // currentLevelName is declared inside the loop, so each closure keeps its own
                // name: the third button loads "Level-{stage}-3".
                btnLevelSelected.onClick.AddListener(() => LoadLevel(currentLevelName));
            }


        }

        back.onClick.AddListener(() => StartCoroutine(LoadSceneAsync("World")));
        // The UI animates in only after every button has been set up.
        GUIAnimSystem.Instance.MoveInAll();
    }

    private void PlaySoundLevelLocked()
    {
        AudioManager.Play2D("ClickDisable");
    }

    IEnumerator LoadSceneAsync(string scene)
    {
        GameManager.State.CameraAnimation = false;
        // Blocks Escape and the level buttons from starting a second load.
        isLoading = true;
        GUIAnimSystem.Instance.MoveOutAll();
        back.gameObject.SetActive(false);
        // The two one-second waits delay the scene load by about two seconds after the UI starts
        // moving out.
        yield return new WaitForSeconds(1f);
        loading.SetActive(true);

        DataManager.Save();
        yield return new WaitForSeconds(1f);

        // The sound is chosen by substring, so "World" plays ClickBack and names containing
        // "Level" play LevelSelect.
        if (scene.Contains("World"))
        {
            AudioManager.Play2D("ClickBack");
        }
        else if (scene.Contains("Level"))
        {
            AudioManager.Play2D("LevelSelect");
        }
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        // With activation held back, loading stops at 0.9 progress; the loop polls once per frame
        // until then and releases the scene.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            yield return null;
        }

        async.allowSceneActivation = true;
    }
    void LoadLevel(string levelName)
    {
        if (isLoading) return;
        GameManager.State.GameRestarts = 0;
        GameManager.State.IsHintMode = false;
        GameManager.State.CurrentLevelName = levelName;
        // GetLevelIDs looks up GameManager.State.CurrentLevelName, so that field has to be
        // assigned first.
        GetLevelIDs(levelName);
        // The scene is named after the world, e.g. "Level2" for IdWorld 2.
        StartCoroutine(LoadSceneAsync("Level" + GameManager.State.Stages[GameManager.State.CurrentStageID].IdWorld));
    }

    void GetLevelIDs(string levelName)
    {
        // FindIndex gives -1 when no level has that name.
        GameManager.State.CurrentLevelID = GameManager.State.Levels.FindIndex(item => item.Name.Equals(GameManager.State.CurrentLevelName));
        GameManager.State.CurrentLevelPropsID = GameManager.State.LevelProps.FindIndex(item => item.Name.Equals(GameManager.State.CurrentLevelName));
        // A level with no props record gets an empty one appended, and its index is Count - 1.
        if (GameManager.State.CurrentLevelPropsID == -1)
        {
            GameManager.State.LevelProps.Add(new LevelProps() { Name = GameManager.State.CurrentLevelName });
            GameManager.State.CurrentLevelPropsID = GameManager.State.LevelProps.Count - 1;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isLoading) return;
            StartCoroutine(LoadSceneAsync("World"));
        }
    }
}
