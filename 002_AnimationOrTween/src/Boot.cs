/*
 * Runs once when this object wakes and sets up the PlayerPrefs counters for the game. On first run
 * it creates the lifetime counters at zero and sends an "installed" analytics event. On later runs
 * it increments "GameOpened" and sends a "launched" event labelled with the new count. Either way
 * it zeroes the per-session counters and then loads the scene named by levelToLoad.
 */
using UnityEngine;

public class Boot : MonoBehaviour
{
    public string levelToLoad = "Start new";

    private void Awake()
    {
        // Если первый ран игры
        if (!PlayerPrefs.HasKey("GameOpened"))
        {
            // "GameOpened" doubles as the first-run marker, so seeding it with 1 means the next
            // start takes the else branch.
            PlayerPrefs.SetInt("GameOpened", 1);
            PlayerPrefs.SetInt("TotalRaces", 0);
            PlayerPrefs.SetInt("TotalRacesDone", 0);
            PlayerPrefs.SetInt("TotalTuningDone", 0);
            PlayerPrefs.SetInt("TotalCarsBought", 0);
            PlayerPrefs.SetInt("TotalRepair", 0);
            PlayerPrefs.SetInt("TotalRepairDone", 0);
            PlayerPrefs.SetInt("TotalWashing", 0);
            PlayerPrefs.SetInt("TotalWashingDone", 0);
            
            /// отправляем событие "игра установлена" 
            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT); 
			GoogleAnalytics.Client.SetEventCategory("game_run");
			GoogleAnalytics.Client.SetEventAction("installed");
			GoogleAnalytics.Client.Send(); 
        }
        else
        {            
            // After the first run the count grows by one per start, so the third start sends the
            // label "3".
            PlayerPrefs.SetInt("GameOpened", PlayerPrefs.GetInt("GameOpened") + 1);

            /// отправляем событие "игра запущена"
            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT); 
			GoogleAnalytics.Client.SetEventCategory("game_run");
			GoogleAnalytics.Client.SetEventAction("launched");
            GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("GameOpened").ToString());
			GoogleAnalytics.Client.Send(); 
        }

        // Сбрасывается счетчик запусков сессии
        PlayerPrefs.SetInt("RacesThisSession", 0);
        PlayerPrefs.SetInt("RacesDoneThisSession", 0);
        PlayerPrefs.SetInt("TuningDoneThisSession", 0);
        PlayerPrefs.SetInt("CarsBoughtThisSession", 0);
        PlayerPrefs.SetInt("RepairThisSession", 0);
        PlayerPrefs.SetInt("RepairDoneThisSession", 0);
        PlayerPrefs.SetInt("WashingThisSession", 0);
        PlayerPrefs.SetInt("WashingDoneThisSession", 0);        
        
        // Старт игры
        Application.LoadLevel(levelToLoad);
    }
}
