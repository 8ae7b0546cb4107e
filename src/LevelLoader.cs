/*
 * Spawns the current level's prefab at the origin on scene start, picking the array by episode.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	public Transform[] episode01LevelsArray;

	public Transform[] episode02LevelsArray;
	
	// Load Initial Level Start
	void Start()
	{
		// Episodes other than 0 and 1 spawn nothing.
		if (GameConstants.currentexpisode == 0) {
			Instantiate(episode01LevelsArray [GameConstants.currentLevel], new Vector3 (0, 0, 0), Quaternion.identity);
		}
		else if(GameConstants.currentexpisode == 1){
			Instantiate(episode02LevelsArray [GameConstants.currentLevel], new Vector3 (0, 0, 0), Quaternion.identity);
		}
	}


}
