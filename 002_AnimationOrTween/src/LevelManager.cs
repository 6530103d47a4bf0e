/*
 * Plain C# singleton, not a component, that tracks level progress and loads levels. It must be
 * given the ordered level names and the menu scene through init, which LoadLevelNames does in
 * Awake; the int-based methods throw InvalidOperationException before that. Best stars and score
 * per level are kept in PlayerPrefs under "LVL_Star_" or "LVL_Score_" plus the level name. A level
 * counts as unlocked when it is the first one or the level before it has at least one star.
 */
using UnityEngine;

public class LevelManager : ILevelManager
{
    /// <summary>
    /// Created once when the class is first used; the private constructor blocks other instances.
    /// </summary>
    private static readonly LevelManager instance = new LevelManager();
    private string[] levels;
    private string menuLevel;

    private LevelManager() { }

    public static LevelManager Instance
    {
        get
        {
            return instance;
        }
    }



    /// <summary>
    /// Keeps the best result: each value is written only when higher, so stars 2 then 1 stays 2,
    /// while score is compared on its own.
    /// </summary>
    public void setLevelComplete(string levelName, int stars, int score)
    {
        int previousStarCount = PlayerPrefs.GetInt("LVL_Star_" + levelName, 0);
        int previousScore = PlayerPrefs.GetInt("LVL_Score_" + levelName, 0);

        if (previousScore < score)
        {
            PlayerPrefs.SetInt("LVL_Score_" + levelName, score);
        }

        if (previousStarCount < stars)
        {
            PlayerPrefs.SetInt("LVL_Star_" + levelName, stars);
        }
        PlayerPrefs.Save();
    }

    public int getLevelStars(string levelName)
    {
        return PlayerPrefs.GetInt("LVL_Star_" + levelName, 0);
    }

    public int getLevelScore(string levelName)
    {
        return PlayerPrefs.GetInt("LVL_Score_" + levelName, 0);
    }

    /// <summary>
    /// Maps the id to a name and also writes MaxLvl as this id every time, even if a higher id was
    /// stored before.
    /// </summary>
    public void setLevelComplete(int levelId, int stars, int score)
    {
        if (levels != null && levels.Length > 0 && levelId < levels.Length)
        {
            setLevelComplete(levels[levelId], stars, score);
            PlayerPrefs.SetInt("MaxLvl", levelId);
        }
        else
        {
            throw new System.InvalidOperationException("Not inited");
        }
    }

    public int getLevelStars(int levelId)
    {
        if (levels != null && levels.Length > 0 && levelId < levels.Length)
        {
            return getLevelStars(levels[levelId]);
        }

        throw new System.InvalidOperationException("Not inited");
    }

    public int getLevelScore(int levelId)
    {
        if (levels != null && levels.Length > 0 && levelId < levels.Length)
        {
            return getLevelScore(levels[levelId]);
        }

        throw new System.InvalidOperationException("Not inited");
    }

    /// <summary>
    /// Finds the current level's index from the loaded scene name, with an unknown name counting as
    /// index 0. The next level counts as unlocked when the current level has at least one star.
    /// </summary>
    public bool isNextLevelUnlocked()
    {
        int currentLevelId = levelNameToInt(Application.loadedLevelName);
        int nextLevelId = currentLevelId + 1;

        if (nextLevelId > levels.Length)
        {
            return true;
        }

        int currentLevelStars = getLevelStars(currentLevelId);

        if (currentLevelStars > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// An unknown name maps to 0, giving a previous id of -1, so it counts as unlocked.
    /// </summary>
    public bool isLevelUnlocked(string levelName)
    {
        int levelId = levelNameToInt(levelName);

        int prevLevelId = levelId - 1;

        if (prevLevelId < 0)
        {
            return true;
        }

        int prevLevelStars = getLevelStars(prevLevelId);

        if (prevLevelStars > 0)
        {
            return true;
        }

        return false;
    }

    public bool isLevelUnlocked(int levelId)
    {
        int prevLevelId = levelId - 1;

        if (prevLevelId < 0)
        {
            return true;
        }

        int prevLevelStars = getLevelStars(prevLevelId);

        if (prevLevelStars > 0)
        {
            return true;
        }

        return false;
    }

    public void loadMenuLevel()
    {
        Application.LoadLevel(menuLevel);
    }

    /// <summary>
    /// Past the last level it returns to the menu; with 3 levels and index 2 loaded, next is 3
    /// &gt;= 3, so the menu loads.
    /// </summary>
    public void loadNextLevel()
    {
        int currentLevel = levelNameToInt(Application.loadedLevelName);
        int nextLevel = currentLevel + 1;
        if (nextLevel >= levels.Length)
        {
            loadMenuLevel();
        }
        else
        {
            loadLevel(nextLevel);
        }
    }

    public void init(string[] levels, string menuLevel)
    {
        this.levels = levels;
        this.menuLevel = menuLevel;
    }

    public int getLevelCount()
    {
        if (levels != null)
        {
            return levels.Length;
        }
        else
        {
            throw new System.InvalidOperationException("Not inited");
        }
    }

    public void loadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }

    public void loadLevel(int levelId)
    {
        if (levels != null && levels.Length > 0 && levelId < levels.Length)
        {
            Application.LoadLevel(levels[levelId]);
        }
        else
        {
            throw new System.InvalidOperationException("Not inited");
        }
    }

    /// <summary>
    /// Returns the position in levels, or 0 when the name is not found, which is indistinguishable
    /// from the first level.
    /// </summary>
    private int levelNameToInt(string levelName)
    {
        if (levels != null && levels.Length > 0)
        {
            for (int i = 0; i < levels.Length; ++i)
            {
                if (levels[i] == levelName)
                {
                    return i;
                }
            }
        }
        else
        {
            throw new System.InvalidOperationException("Not inited");
        }

        return 0;
    }
}
