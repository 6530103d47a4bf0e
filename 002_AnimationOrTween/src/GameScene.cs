/*
 * Runs one level scene from fade-in to loading the next scene. Awake publishes the singleton and
 * resets the counters. Start sets isStartDone, which ImageObject waits on before animating. When
 * decrObjectCount reaches zero, or setSceneToLoad is called, initEndScene asks every ImageObject
 * to play its end animation. Each ImageObject reports back through animationDone, and once all
 * counted images have reported, nextScene runs playEnd. playEnd fades out and picks the next scene
 * from the SceneOrder asset.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Vectrosity;

public class GameScene : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the instance that woke last wins; ImageObject and NextScene reach the scene
    /// through it.
    /// </summary>
    public static GameScene instance = null;
    public ImplementedMechanics sceneType = ImplementedMechanics.None;

    public Texture2D capEnd;
    public Texture2D lineTex;
    public SpriteRenderer colorSample;


    private Color selectedColor = Color.white;

    /// <summary>
    /// Raised and lowered by incrObjectCount and decrObjectCount; the end sequence starts when it
    /// drops to zero or below.
    /// </summary>
    private int objectsCount;
    /// <summary>
    /// Counts ImageObjects whose Start has finished; animationDone compares objectsDone against it.
    /// </summary>
    private int imageCount;
    private int objectsDone;

    /// <summary>
    /// Static, so the Vectrosity end cap is registered only once per application run, however many
    /// scenes load.
    /// </summary>
    static bool roundedEndSetUp = false;

    public bool showBannerAds = false;
    public bool showFullscreenAds = false;
    public AdInterstitialHandler adInterstitial;

    public GameObject next;
    public SpriteRenderer fade;
    public float fadeInTime = 0.0f;
    public float fadeOutTime = 0.0f;
    public float endSceneDelay = 0.5f;
    public float sceneStartDelay = 0.0f;

    [HideInInspector]
    public bool isStartDone = false;

    /// <summary>
    /// Set by setSceneToLoad; it indexes the current scene node's selectedNodeId list and stays 0
    /// unless set.
    /// </summary>
    private int sceneIndexToLoad;

    public PopupCollider popupCollider;

    private ScoreManager scoreManager;

    void Awake()
    {
        scoreManager = FindObjectOfType<ScoreManager>();

        instance = this;
        objectsCount = 0;
        imageCount = 0;
        objectsDone = 0;

        if (!roundedEndSetUp)
        {
            VectorLine.SetEndCap("RoundedEnd", EndCap.Mirror, lineTex, capEnd);
            roundedEndSetUp = true;
        }

        if (PlayerPrefs.GetInt("AudioEnabled", 0) == 1)
        {
            AudioListener.volume = 0.0f;
        }
        else
        {
            AudioListener.volume = 1.0f;
        }


        // The fade sprite is switched on so it can cover the screen for both the fade-in and the
        // fade-out.
        fade.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fade-in takes priority, so sceneStartDelay is ignored whenever fadeInTime is above zero;
    /// with neither set, the start is marked done right away.
    /// </summary>
    IEnumerator Start()
    {

        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("level");
        GoogleAnalytics.Client.SetEventAction("start");
        GoogleAnalytics.Client.SetEventLabel(Application.loadedLevelName);
        GoogleAnalytics.Client.Send();



        if (fadeInTime > 0.0f)
        {
            // Alpha is forced to 1 so the fade always starts fully opaque, whatever colour the
            // sprite has in the Inspector.
            fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, 1.0f);
            fade.DOFade(0.0f, fadeInTime).OnComplete(onStartDone);
        }
        else if (sceneStartDelay > 0.0f)
        {
            yield return new WaitForSeconds(sceneStartDelay);
            onStartDone();
        }
        else
        {
            onStartDone();
        }

    }

    void onStartDone()
    {
        isStartDone = true;
    }

    void onEndDone()
    {
        nextScene();
    }

    public void incrImageCount()
    {
        imageCount += 1;
    }

    public void incrObjectCount()
    {
        objectsCount += 1;
    }

    public void decrObjectCount()
    {
        objectsCount -= 1;
        // Uses <= rather than ==, so every call that leaves the count at zero or below starts
        // initEndScene again.
        if (objectsCount <= 0)
        {
            initEndScene();
        }
    }

    /// <summary>
    /// With a ScoreManager, the end sequence runs only while its goal is not reached, and the score
    /// screen is hidden first. Without one, it always runs. If no ImageObject exists, nothing would
    /// call animationDone, so nextScene is called directly.
    /// </summary>
    void initEndScene()
    {
        if (scoreManager != null)
        {
            if (!scoreManager.goalReached)
            {
                scoreManager.scoreScreen.SetActive(false);
                ImageObject[] objcts = FindObjectsOfType<ImageObject>();
                if (objcts.Length != 0)
                {
                    for (int i = 0; i < objcts.Length; ++i)
                    {
                        objcts[i].playDone();
                    }
                }
                else
                {
                    nextScene();
                }
            }
        }
        else
        {
            ImageObject[] objcts = FindObjectsOfType<ImageObject>();
            if (objcts.Length != 0)
            {
                for (int i = 0; i < objcts.Length; ++i)
                {
                    objcts[i].playDone();
                }
            }
            else
            {
                nextScene();
            }
        }
    }

    public void nextScene()
    {
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("level");
        GoogleAnalytics.Client.SetEventAction("end");
        GoogleAnalytics.Client.SetEventLabel(Application.loadedLevelName);
        GoogleAnalytics.Client.Send();

        // The analytics event goes out at once, while the scene change waits inside playEnd.
        StartCoroutine(playEnd());
    }

    /// <summary>
    /// The load always waits endSceneDelay plus fadeOutTime, fade or not; for example, 0.5 and 1.0
    /// mean the new scene loads about 1.5 s after nextScene.
    /// </summary>
    IEnumerator playEnd()
    {
        yield return new WaitForSeconds(endSceneDelay);

        if (fadeOutTime > 0.0f)
        {
            fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, 0.0f);
            fade.DOFade(1.0f, fadeOutTime);
        }

        yield return new WaitForSeconds(fadeOutTime);

        // The SceneOrder asset is read from Resources under "scene". The node is found by matching
        // its name to the loaded level, and its chosen id is turned into an array index. If no
        // node name matches, the loop ends and no scene is loaded.
        SceneOrder sceneOrder = (SceneOrder)Resources.Load("scene", typeof(SceneOrder));
        SceneNode[] savedNodes = sceneOrder.sceneNodes;
        for (int i = 0; i < savedNodes.Length; ++i)
        {
            if (Application.loadedLevelName.Equals(savedNodes[i].name))
            {
                // When the list has no entry at sceneIndexToLoad, for example an empty list with
                // index 0, build index 0 is loaded instead.
                if (savedNodes[i].selectedNodeId.Count > sceneIndexToLoad)
                {

                    if (sceneType == ImplementedMechanics.SceneBranch)
                    {
                        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                        GoogleAnalytics.Client.SetEventCategory("level");
                        GoogleAnalytics.Client.SetEventAction("choose_id");
                        GoogleAnalytics.Client.SetEventLabel(Application.loadedLevelName);
                        GoogleAnalytics.Client.SetEventValue(savedNodes[i].selectedNodeId[sceneIndexToLoad]);
                        GoogleAnalytics.Client.Send();
                        StartCoroutine(playEnd());
                    }

                    Application.LoadLevel(savedNodes[getIndexFromID(savedNodes[i].selectedNodeId[sceneIndexToLoad], savedNodes)].name);
                }
                else
                {
                    Debug.Log("reload");
                    Application.LoadLevel(0);
                }
                break;
            }
        }

    }

    /// <summary>
    /// Linear search that returns 0 when the id is missing, so an unknown id loads the first node's
    /// scene.
    /// </summary>
    int getIndexFromID(int id, SceneNode[] nodes)
    {
        for (int i = 0; i < nodes.Length; ++i)
        {
            if (nodes[i].id == id)
            {
                return i;
            }
        }

        return 0;
    }

    public void animationDone()
    {
        // objectsDone is raised before the comparison; with imageCount 3, the third call ends the
        // scene, and later calls pass the >= test again.
        if ((objectsDone += 1) >= imageCount)
        {
            if (adInterstitial && showFullscreenAds)
            {
                adInterstitial.showInterstitial();
            }
            onEndDone();
        }
    }

    /// <summary>
    /// Stores the colour for getSelectedColor and shows it on the sample sprite.
    /// </summary>
    public void setColor(Color color)
    {
        selectedColor = color;
        colorSample.color = color;
    }

    public Color getSelectedColor()
    {
        return selectedColor;
    }

    /// <summary>
    /// Inspector context-menu command that deletes every PlayerPrefs key, including audio flags and
    /// level progress.
    /// </summary>
    [ContextMenu("Clean")]
    void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    void Update()
    {
        // The back key quits from build index 0. Elsewhere it loads "StartReworked" through the
        // LevelLoader on this same GameObject if that loader has a loading screen; otherwise it
        // loads build index 0 directly.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.loadedLevel == 0)
            {
                Application.Quit();
            }
            else if (GetComponent<LevelLoader>().LoadingScreen != null)
            {
                GetComponent<LevelLoader>().loadLevel("StartReworked");
            }
            else
            {
                Application.LoadLevel(0);
            }
        }
    }

    /// <summary>
    /// Records which branch to follow, then starts the end sequence that playEnd later uses to pick
    /// the scene.
    /// </summary>
    public void setSceneToLoad(int index)
    {
        sceneIndexToLoad = index;
        initEndScene();
    }

    public void LoadLevel(string name)
    {
        Application.LoadLevel(name);
    }
}
