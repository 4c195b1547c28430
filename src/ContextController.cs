/*
 * Hides the title on level 0, fires the "ok" animator trigger when OK is pressed, and starts the
 * level in EndExit.
 */
using UnityEngine;

public class ContextController : MonoBehaviour {

	public Collider okButton;
	public UILabel title;

	private Animator anim;

	// Use this for initialization
	public void Start () {
		anim = GetComponent<Animator>();
	}
	
	public void OnEnable()
	{
		if (GameHandler.lvl == 0)
		{
			title.enabled = false;
		} else {
			title.enabled = true;
		}
	}

	public void EndEnter () {
		okButton.enabled = true;
	}

	public void OKButton () {
		// Turning off the collider stops repeat presses until EndEnter turns it back on.
		okButton.enabled = false;

		anim.SetTrigger ("ok");
	}

	public void EndExit () {
		GameHandler.gameHandler.StartLvl ();
	}
}
