using UnityEngine;

/// <summary>
/// The help, pause and rating screens: a tap dismisses the screen, and the level's controller goes on
/// from its paused state.
/// </summary>
public class PopupScreen : MonoBehaviour {
	
	void Update () {
		if(Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			Destroy(gameObject);
			
			GameObject.FindGameObjectWithTag("GameController").SendMessage("ContinueFromPausedState");
		}
	}
}
