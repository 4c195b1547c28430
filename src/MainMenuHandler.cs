/*
 * Plays the main clip on a loop whenever it is enabled. The start button hides the credits,
 * enables the main game and disables this menu. The credits button toggles the credits texture.
 */
using UnityEngine;

public class MainMenuHandler : MonoBehaviour {
    public GameObject mainGame;
    public UITexture credits;
    public AudioSource mainAudio;
    public AudioClip mainClip;
    bool isCredits;
	void OnEnable () {
        mainAudio.clip = mainClip;
        mainAudio.loop = true;
        mainAudio.Play();
	}

    public void StartGameButton() {
        isCredits = false;
        credits.enabled = false;
        mainGame.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void CreditsButton() {
        isCredits =  !isCredits;
        credits.enabled = isCredits;
    }
}
