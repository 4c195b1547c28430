/*
 * Shows its menu two seconds after being enabled, but only when isGameOver is set. RetryButton
 * swaps the background texture, re-enables the main menu and hides this object.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour {
    public bool isGameOver = false;
    public GameObject mainMenu;
    public UITexture backGround;
    public GameObject menu;
    void OnEnable () {
        if(isGameOver)
        Invoke("GameOver",2.0f);
    }
    void GameOver() {
        menu.SetActive(true);
    }

   public void RetryButton() {
        backGround.mainTexture = Resources.Load<Texture2D>("Textures/Welcome2");
        mainMenu.SetActive(true);
        if(isGameOver)
        menu.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
