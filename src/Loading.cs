/*
 * Loads the scene named by GameConstants.currentScene asynchronously and moves mFire upward each
 * frame until the load finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public Transform mFire;

    float speed = 2000;

    void Start()
    {
        StartCoroutine(LevelCoroutine(GameConstants.currentScene));
        Resources.UnloadUnusedAssets(); //clear the usused assets in memory to keep the better performance
    }

    IEnumerator LevelCoroutine(string levelName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
        async.allowSceneActivation = true;
        while (!async.isDone)
        {
            // Scaling by Time.deltaTime makes mFire move about 2000 units per second along its
            // local up axis, whatever the frame rate.
            mFire.Translate(Vector3.up*Time.deltaTime*speed);
            yield return null;
        }
    }
}
