/*
 * Shows the objective for the chosen win mode, keeps the score text up to date, and runs one
 * coroutine per mode until the game ends. Each coroutine watches the score, a timer driven by
 * Time.deltaTime, or both. When the end condition is met, it calls ActivateEndScreen with a win or
 * a loss and may call CheckHighscore, which compares the result with a best stored in PlayerPrefs
 * under the loaded level's name. The score field is shared by IncrScore and every coroutine.
 * goalReached is set at the end and is read elsewhere to stop spawning.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class ScoreManager : MonoBehaviour {


	public static ScoreManager instance;

	public Text scoreText, timer, startMsg, startMsg2;
	public Image startMsgImg, clockImg, scoreImg;
	public GameObject endScreen, scoreScreen, winGroup, lostGroup;
	public Text endScoreTime, highscoreText;

	/// <summary>
	/// This is the target in the two reach modes. The survival coroutines copy it into score as the
	/// starting value.
	/// </summary>
	[HideInInspector] public int scoreToReach = 50;
	/// <summary>
	/// Given in seconds. It is the countdown start in the timed modes and the survival target in
	/// SurvivalLimitedTime.
	/// </summary>
	[HideInInspector] public float timeLimit = 50;
	int score;
	/// <summary>
	/// Only ActivateEndScreen sets this to true. SpawnManager's spawn loops stop once they read it.
	/// </summary>
	[HideInInspector] public bool goalReached;
	[HideInInspector] public WinType winType;
	public enum WinType{ScoreCounter, ReachDesignatedScore, ReachDesignatedScoreInTime, LimitedTimeUnlimitedScore, SurvivalLimitedTime, Survival}

	[HideInInspector] public bool popping = true;

	void Start () {
		startMsg.gameObject.SetActive (false);
		startMsg2.gameObject.SetActive (false);
		endScreen.SetActive (false);
		winGroup.SetActive (false);
		lostGroup.SetActive (false);
		// This call comes before IncrScore(0) on purpose. StartCoroutine runs a coroutine up to
		// its first yield, so the survival coroutines have already set score to scoreToReach. The
		// first text shown is that value, for example 50, rather than 0.
		SetObjectives (winType);

		IncrScore (0);
	}


	public void SetObjectives(WinType winType)
	{
		switch (winType) 
		{
		case WinType.ScoreCounter:
			//do nothing
			break;

		case WinType.ReachDesignatedScore:
			startMsg.gameObject.SetActive (true);
			startMsg.text = "Get " + scoreToReach.ToString ("f0");
			StartCoroutine (ReachDesignatedScore_Timer ());
			break;

		case WinType.ReachDesignatedScoreInTime:
			startMsg.text = "Get " + scoreToReach.ToString ("f0");
			startMsg.gameObject.SetActive (true);
			startMsg2.text = "You have " + timeLimit.ToString ("f0") + " sec";
			startMsg2.gameObject.SetActive (true);
			StartCoroutine (ReachDesignatedScoreInTime_Timer ());
			break;

		case WinType.LimitedTimeUnlimitedScore:
			startMsg2.text = "You have " + timeLimit.ToString ("f0") + " sec";
			startMsg2.gameObject.SetActive (true);
			StartCoroutine (LimitedTimeUnlimitedScore_Timer ());
			break;

		case WinType.SurvivalLimitedTime:
			startMsg.text = "Don't reach 0 ";
			startMsg.gameObject.SetActive (true);
			StartCoroutine (SurvivalLimitedTime_Timer ());
			break;

		case WinType.Survival:
			startMsg.text = "Don't reach 0 ";
			startMsg.gameObject.SetActive (true);
			StartCoroutine (Survival_Timer ());
			break;
		}
	}


	/// <summary>
	/// Points may be negative, which is how the survival modes count down. The score text is
	/// redrawn in the format for the current mode: the reach modes show "12 / 50", and the other
	/// modes show the bare score.
	/// </summary>
	public void IncrScore (int points) 
	{
		score += points;

		if (winType == WinType.LimitedTimeUnlimitedScore || winType == WinType.ScoreCounter) 
		{
			scoreText.gameObject.SetActive (true);
			scoreText.text = score.ToString ();
		}


		if (winType == WinType.ReachDesignatedScore || winType == WinType.ReachDesignatedScoreInTime) 
		{
			scoreText.gameObject.SetActive (true);
			scoreText.text = score.ToString () + " / " + scoreToReach.ToString ();
		}


		if (winType == WinType.Survival || winType == WinType.SurvivalLimitedTime) 
		{
			scoreText.gameObject.SetActive (true);
			scoreText.text = score.ToString ();
		}


	}

	IEnumerator LimitedTimeUnlimitedScore_Timer()
	{
		timer.gameObject.SetActive (true);

		float timeCount = timeLimit;

		while (timeCount > 0) 
		{
			timeCount -= Time.deltaTime;
			timer.text = timeCount.ToString ("f1");
			yield return null;
		}

		ActivateEndScreen (true);
		endScoreTime.text = "Your score: " + score.ToString ();

		// With "ScoreInTime", the final integer score is compared against the stored best.
		CheckHighscore ("ScoreInTime", 0f);

	}

	IEnumerator ReachDesignatedScoreInTime_Timer()
	{
		float timeCount = timeLimit;

		timer.gameObject.SetActive (true);
		// The loop ends when time runs out or the target is reached. The check below decides
		// between a win and a loss, and the score wins if both happen on the same frame.
		while (timeCount > 0 && score < scoreToReach) 
		{
			timeCount -= Time.deltaTime;
			timer.text = timeCount.ToString ("f1");
			yield return null;
		}

		if (score >= scoreToReach) {

			ActivateEndScreen (true);
			endScoreTime.text = "Time left: " + timeCount.ToString ("f1") + " sec";
		
			// The time left is stored, so a larger value is a better result.
			CheckHighscore ("BestTime", timeCount);
		} 
		//win
		else 
		{
		
			ActivateEndScreen (false);
			endScoreTime.text = "Your score: " + score.ToString ();
			highscoreText.text = "Score needed: " + scoreToReach.ToString ();
		}//lose

	}


	IEnumerator SurvivalLimitedTime_Timer()
	{
		timer.gameObject.SetActive (true);

		// Survival starts from scoreToReach, and negative IncrScore calls bring it down.
		score = scoreToReach;

		float timeCount = 0;

		while (score > 0 && timeCount < timeLimit) 
		{
			timeCount += Time.deltaTime;
			timer.text = timeCount.ToString ("f1") + " / " + timeLimit.ToString ("f0");
			yield return null;
		}


		// Both checks can pass on the same frame; the win is then shown alone.
		if (timeCount >= timeLimit) 
		{
			ActivateEndScreen (true);
			endScoreTime.text = "Your score: " + score.ToString ();

			CheckHighscore ("ScoreInTime", 0f);

		}

		else if (score <= 0) {
		
			ActivateEndScreen (false);
			endScoreTime.text = "You didn't survive";
			highscoreText.text = "Time to survive: " + timeLimit.ToString () + " sec";
			CheckHighscore ("ScoreInTime", 0f);

		}
	}

	IEnumerator Survival_Timer()
	{
		timer.gameObject.SetActive (true);

		score = scoreToReach;

		float timeCount = 0;

		// Only a score at or below 0 ends this mode, and the result always counts as a win.
		// timeCount is the time survived.
		while (score >0) 
		{
			timeCount += Time.deltaTime;
			timer.text = timeCount.ToString ("f1");
			yield return null;
		}

		//win because you survived
		ActivateEndScreen (true);
		endScoreTime.text = "Time survived: " + timeCount.ToString ("f1") + " sec";

		CheckHighscore ("Survival", timeCount);


	}

	IEnumerator ReachDesignatedScore_Timer()
	{

		// Polls the score once per frame. No end text is written in this mode.
		while (score < scoreToReach) 
		{
			yield return null;
		}

		ActivateEndScreen (true);

	}

	/// <summary>
	/// All types share one PlayerPrefs key, the loaded level's name, and a larger value always
	/// counts as better. ScoreInTime reads an int, and the other types read floats with a default
	/// of 0.
	/// </summary>
	void CheckHighscore(string scoreType, float yourTime)
	{
		if (scoreType == "ScoreInTime") 
		{
			int highscore = PlayerPrefs.GetInt (Application.loadedLevelName, 0);

			if (score > highscore) 
			{
			
				highscore = score;
				PlayerPrefs.SetInt (Application.loadedLevelName, highscore);
				highscoreText.text = "You set new best !";
			} 
			//highcscore
			else 
			{
				highscoreText.text = "Best score: " + highscore.ToString ();
			}
		}

		if (scoreType == "BestTime") 
		{
			float highscore = PlayerPrefs.GetFloat (Application.loadedLevelName, 0f);

			if (yourTime > highscore) 
			{
				highscore = yourTime;
				PlayerPrefs.SetFloat (Application.loadedLevelName, yourTime);
				highscoreText.text = "You set new best !";
			} 
			//highscore
		
			else if (highscore > 0f) {
			
				highscoreText.text = "Best time: " + highscore.ToString ("f1") + " sec";
			}
		}//best time

		if (scoreType == "Survival") 
		{
			float highscore = PlayerPrefs.GetFloat (Application.loadedLevelName, 0f);

			if (yourTime > highscore) 
			{
				highscore = yourTime;
				PlayerPrefs.SetFloat (Application.loadedLevelName, highscore);
				highscoreText.text = "You set new best !";
			} 
			//highcscore
			else 
			{
				highscoreText.text = "Best time: " + highscore.ToString ("f1") + " sec";
			}
		}//survival

	}

	/// <summary>
	/// Sets goalReached before anything else, then shows the end screen with either the win group
	/// or the lost group.
	/// </summary>
	void ActivateEndScreen(bool won)
	{
		goalReached = true;
		endScreen.SetActive (true);

		if (won) 
		{
			winGroup.SetActive (true);
		}

		else 
		{
			lostGroup.SetActive (true);
		}
	}
}
