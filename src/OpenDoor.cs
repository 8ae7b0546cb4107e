/*
 * Animates a door opening through a coroutine started by OpenDoorAnimation: sliding doors slide
 * sideways, otherwise the parent transform rotates, by 75 degrees once when flagged as opened by
 * others, or 10 degrees per call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpenDoor : MonoBehaviour {
	public bool isDoorOpened;
	public bool isOtherThenPlayer;

	public bool isOpenOnPrisonerCollide = true;
	public bool isDoorOpenInXpostion = true;
	public bool isSlidingDoor = true;

	// Open Door Animation Movewement
	IEnumerator OpenTheDoor (SoundManager pSoundManager)
	{
		if (isSlidingDoor) {
			// With its collider disabled, the sliding door can't be hit again.
			GetComponent<BoxCollider> ().enabled = false;
			isOpenOnPrisonerCollide = false;
			isDoorOpened = true;
			this.tag = "Untagged";
			pSoundManager.PlaySound (14);
			// Five steps of 0.3 units move the door 1.5 units over about 0.15 seconds.
			for (int i = 0; i < 5; i++) {
				transform.Translate (Vector3.right * 0.3f);
				yield return new WaitForSeconds (0.03f);
			}
		} 
		else if (isOtherThenPlayer) {
			isDoorOpened = true;
			// Cleared so later calls fall to the 10-degree branch.
			isOtherThenPlayer = false;
			if (isDoorOpenInXpostion) {
				transform.parent.Rotate (Vector3.forward * 75);
			} else {
				transform.parent.Rotate (Vector3.back * 75);
			}
		} 
		else {
			if (isDoorOpenInXpostion) {
				transform.parent.Rotate (Vector3.forward * 10);
			} else {
				transform.parent.Rotate (Vector3.back * 10);
			}
			pSoundManager.PlaySound (15);
		}

		yield return new WaitForSeconds (0.1f);
	}

	public void OpenDoorAnimation(SoundManager pSoundManager)
	{
		StartCoroutine (OpenTheDoor(pSoundManager));
	}
}
