/*
 * Plays a full-screen video when a name is set, then after a brief wait loads the scene named in
 * GameConstants.currentScene.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameSplash : MonoBehaviour 
{
	public string videoName = "Vital.mp4";

	void Start()
	{
		if (videoName != null)
		{
			Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
		StartCoroutine(showSplash());
	}
	IEnumerator showSplash()
	{
		yield return new WaitForSeconds(0.01f);
		SceneManager.LoadScene(GameConstants.currentScene);
	}
	
}
