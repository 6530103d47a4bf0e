using UnityEngine;

/// <summary>
/// Each level can be addressed by name or by id. The name and id overloads of a call should agree
/// on the same level and its stars and score.
/// </summary>
public interface ILevelManager
{	
	//*
	//* Method will mark level as Complete
	//* 
	void setLevelComplete(string levelName, int stars, int score);
	
	//*
	//* Methods allow to request number of stars have been earn for this lavel
	//*
	int getLevelStars(string levelName);
	
	//*
	//* Methods allow to request number of score have been earn for this lavel
	//*
	int getLevelScore(string levelName);
	
	//Level by ID
	void setLevelComplete(int levelId, int stars, int score);
	int getLevelStars(int levelId);
	int getLevelScore(int levelId);
	
	//*
	//* Method allows to check if next level avaliable.
	//* 
	bool isNextLevelUnlocked();
	
	//*
	//* Method is checking if level with such name avaliable to user
	//* 
	bool isLevelUnlocked(string levelName);
	
	//*
	//* Method is checking if level with such id avaliable to user
	//* 
	bool isLevelUnlocked(int levelId);
	
	int getLevelCount();
	
	//*
	//* All load level methods can work with names and with id
	//* 
	void loadMenuLevel();
	void init(string[] levels, string menuLevel);
	/// <summary>
	/// loadNextLevel returns nothing, so check isNextLevelUnlocked first; this interface reports no
	/// failure.
	/// </summary>
	void loadNextLevel();
	void loadLevel(string levelName);
	void loadLevel(int levelId);
}
