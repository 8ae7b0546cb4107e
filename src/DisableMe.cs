using UnityEngine;
using System.Collections;

/// <summary>
/// Hides or destroys this object a fixed time after every enable, so pooled effects can be
/// re-shown.
/// </summary>
public class DisableMe : MonoBehaviour {

	public bool destroy = true;
	public float time = 2.0f;
	// Use this for initialization
	void Start () {
	
	}

	void OnEnable()
	{
		StartCoroutine(Disable());
	}

	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator Disable()
    {
    	yield return new WaitForSeconds(time);
    	if (destroy) {
        	Object.Destroy(gameObject);	
        } else {
        	gameObject.SetActive(false);
        }
    }
}
