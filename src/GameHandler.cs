/*
 * Runs a question game of four scored levels followed by a closing scene, reading its text from
 * the rows of dl.data. SetLevel sets the audio, the textures and the intro text for the current
 * level. StartLvl either shows the first question or, at level 4, shows the win screen.
 * AnswerButton scores each choice and shows a random remark. Continue then asks the next question,
 * or after three answers compares the score with the level minimum and advances or ends the game.
 * The static lvl and the private count and sum hold this progress between calls.
 */
using UnityEngine;

public class GameHandler : MonoBehaviour {
    public static int index=0;
    public UILabel[] qLabels; //Only need 4
    public UILabel context;
    public DataLoader dl;
    public GameObject mainMenu;
    public GameObject gameOverMenu;
    public GameObject winMenu;
    public GameObject[] mainGameMenus;
    public UITexture[] dude;
    public UITexture gameOverMessage;
    public QuestionController qc;
    public AudioSource sceneAudio;
    public AudioClip[] audios;
    /// <summary>
    /// Current level: 0–3 are played, 4 is the closing scene. It is reset to 0 on a win or a loss.
    /// </summary>
    public static int lvl;

    /// <summary>
    /// Set in OnEnable, so it refers to the most recently enabled instance.
    /// </summary>
    public static GameHandler gameHandler = null;
    /// <summary>
    /// Number of answers given in the current level, from 0 to 3. It also offsets the question row
    /// read from the data.
    /// </summary>
    int count;
    /// <summary>
    /// Minimum score needed to pass the level, parsed from the level's first data row.
    /// </summary>
    int min;
    /// <summary>
    /// Button index that counts as correct for the current question.
    /// </summary>
    int answer;
    /// <summary>
    /// Running score for the current level, reset whenever the level ends.
    /// </summary>
    int sum;
    void OnEnable () {
        gameHandler = this;
        dl = DataLoader.dataLoader;
        lvl = 0;
        count = 0;
        dude[1].enabled=true;
        SetLevel();
	}
    public void SetLevel () {
        // audios holds clips 0–4 for levels 0–4 and clip 5 for game over.
        sceneAudio.clip = audios[lvl];
        sceneAudio.Play();
        switch (lvl) {
            case 0:
                dude[0].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-Lemonade-Back");
                dude[1].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-Lemonade-Front");
                break;
            case 1:
                dude[0].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-Whacks-Back");
                dude[1].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-Whacks-Front");
                break;
            case 2:
                dude[0].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-Petro-Back");
                dude[1].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-Petro-Front");
                break;
            case 3:
                dude[0].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-President-Back");
                dude[1].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-President-Front");
                break;
            case 4:
                dude[0].mainTexture = Resources.Load<Texture2D>("Textures/Scenario-Space-FIN");
                dude[1].enabled = false;
                break;
        }
        // Each level uses four rows: a "context|minimum" row at lvl*4, then three question rows.
        // For example, level 2 reads its context row at index 8.
        string[] fields = dl.data[lvl + (lvl*3)].Split('|');
        context.text = fields[0];
        // The level 4 row carries only text, so its minimum is not parsed.
        if(lvl<4)min = int.Parse(fields[1]);
        // Frees the textures that the assignments above replaced.
        Resources.UnloadUnusedAssets();
    }

    public void StartLvl() {
        if (lvl < 4)
        {
            dude[1].enabled = true;
            mainGameMenus[0].SetActive(false);
            SetQuestion();
            mainGameMenus[1].SetActive(true);
        }
        else {
            qc.ResetQuestion();
            mainGameMenus[1].SetActive(false);
            mainGameMenus[0].SetActive(true);
            sceneAudio.clip = audios[4];
            sceneAudio.Play();
            winMenu.SetActive(true);
            lvl = 0;
            count = 0;
            sum = 0;
            this.gameObject.SetActive(false);
        }
    }

    public void SetQuestion() {
        // Question rows follow the level's context row. For example, lvl 2 with count 1 reads
        // index 4*2+1+1 = 10. Fields are three label texts and then the correct answer index.
        string[] fields = dl.data[count + lvl + (lvl * 3)+1].Split('|');
        qLabels[0].text = fields[0];
        qLabels[1].text = fields[1];
        qLabels[2].text = fields[2];
        qLabels[3].text = "What to do now?";
        answer = int.Parse(fields[3]);
    }

    public void Continue() {
        qc.isQ=true;
        // A level ends after three answers, because count is incremented once per AnswerButton
        // call.
        if (count >= 3) {
            if (sum < min) {
                qc.ResetQuestion();
                mainGameMenus[1].SetActive(false);
                mainGameMenus[0].SetActive(true);
                gameOverMenu.SetActive(true);
                dude[1].enabled = false;
                sceneAudio.clip = audios[5];
                sceneAudio.loop = false;
                sceneAudio.Play();
                // Levels 0–1 show one failure image pair, and levels 2–3 show the other.
                if (lvl <= 1) {
                    dude[0].mainTexture = Resources.Load<Texture2D>("Textures/Fail1");
                    gameOverMessage.mainTexture = Resources.Load<Texture2D>("Textures/Post1");
                }
                else {
                    dude[0].mainTexture = Resources.Load<Texture2D>("Textures/Fail2");
                    gameOverMessage.mainTexture = Resources.Load<Texture2D>("Textures/Post2");
                }
                lvl = 0;
                count = 0;
                sum = 0;
                this.gameObject.SetActive(false);
            }
            else {
                count = 0;
                // lvl must be incremented before SetLevel so that the next level's assets and data
                // row are loaded.
                lvl++;
                sum = 0;
                qc.ResetQuestion();
                mainGameMenus[1].SetActive(false);
                mainGameMenus[0].SetActive(true);
                SetLevel();
            }
        }
        else {
            qc.ResetQuestion();
            SetQuestion();
        }
    }

    public void AnswerButton(int i) {
        // The third question of level 1 scores only choice 1. Any other choice brings sum to at
        // most 2-100 = -98, which fails the level unless min is lower still.
        if (lvl == 1 && count == 2)
        {
            if (i == 1)
                sum++;
            else
                sum -= 100;
        }
        else if (i == answer)
            sum++;
        else
            sum--;
        count++;
        // The integer overload excludes the upper bound, so the result is 0–14. A 14 falls to the
        // default case.
        int random = Random.Range(0,15);
        string msg = string.Empty;
        switch (random) {
            case 0:
                msg = "People took notice...";
                break;
            case 1:
                msg = "They will remember...";
                break;
            case 2:
                msg = "They say God is dead...";
                break;
            case 3:
                msg = "Oh God...";
                break;
            case 4:
                msg = "No you didn't...";
                break;
            case 5:
                msg = "Think carefully...";
                break;
            case 6:
                msg = "Who hurt you?...";
                break;
            case 7:
                msg = "You crazy bastard...";
                break;
            case 8:
                msg = "They say the end justifies the means...";
                break;
            case 9:
                msg = "Oh God why?...";
                break;
            case 10:
                msg = "Please don’t...";
                break;
            case 11:
                msg = "Well, that’s certainly an option...";
                break;
            case 12:
                msg = "Literally worse than Hitler...";
                break;
            case 13:
                msg = "Humanity is watching..";
                break;
            default:
                msg = "You Bastard";
                break;
        }
        qLabels[0].text = msg;
        qLabels[3].text = "Continue...";
        // isQ is cleared here and set again in Continue.
        qc.WhatButton();
        qc.isQ = false;
    }
}
