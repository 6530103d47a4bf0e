/*
 * Scene-change helpers meant for buttons. Each method except the string overload of loadLevel
 * first calls ShowAdd, which shows an interstitial ad through AdInterstitialHandler.instance when
 * ShowInterstitial is set. It then loads a scene directly or through LevelManager. Instance is
 * assigned in Start and read by LoadScene.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{

    public bool ShowInterstitial;


    private AdInterstitialHandler AdInterstitialHandler;
    public static LevelLoader Instance;
	public GameObject LoadingScreen ;
    void Start()
    {

        Instance = this;

    }

    public void loadMenu()
    {

        ShowAdd();

        LevelManager.Instance.loadMenuLevel();
    }



    public void loadNext()
    {
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("win_screen");
        GoogleAnalytics.Client.SetEventAction("clicked_play");
        GoogleAnalytics.Client.Send();


        ShowAdd();
        LevelManager.Instance.loadNextLevel();
    }

    public void loadLevel(int level)
    {
        ShowAdd();
        Application.LoadLevelAsync(level);
    }

    /// <summary>
    /// Unlike the int overload, this one shows no ad before its asynchronous load.
    /// </summary>
    public void loadLevel(string level)
    {
        Application.LoadLevelAsync(level);
    }

    public void restart()
    {
        ShowAdd();
        // Time scale is reset to 1 so a paused game runs at normal speed after the reload.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    private void ShowAdd()
    {

        if (ShowInterstitial)
        {
            AdInterstitialHandler = AdInterstitialHandler.instance;
            if (AdInterstitialHandler)
            {
                AdInterstitialHandler.showInterstitial();
            }
        }
    }

}
