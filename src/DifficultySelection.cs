/*
 * Offers a one-time choice between standard and veteran difficulty before the chamber intro. Start
 * skips the panel when difficulty was set before or any star exists: it marks difficulty set,
 * starts the intro and destroys itself. Otherwise it moves the panel into view. Pressing a choice
 * highlights it and dims the other; releasing the select button stores both flags, saves, starts
 * Chamber.BeginCoroutine and enables the panel's Animator.
 */
using UnityEngine;

public class DifficultySelection : ButtonBar {

    /// <summary>
    /// The chosen difficulty, kept until confirmation; it stays standard if the player never picks.
    /// </summary>
    bool veteran = false;
    // Use this for initialization
    void Start()
    {
        // Saves with stars count as already set, so players with progress never see the panel.
        if (_Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_SETTED] == true || _Save.saveData.CurrentStages.AllStar > 0)
        {
            _Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_SETTED] = true;
            GameObject.Find("Chamber").GetComponent<Chamber>().StartCoroutine(Chamber.BeginCoroutine());
            Destroy(this.gameObject);
        }
        else
        {
            this.transform.localPosition = new Vector3(0, 0, 10);
        }
    }

    public override void ButtonDown(string buttonName, GameObject go)
    {
        if (buttonName == "StandardDifficulty")
        {
            veteran = false;
            GameObject.Find("StandardDifficulty").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("StandardDifEnable", typeof(Sprite));
            // Colors are 0-255 RGB values divided by 255: (254, 232, 138) for the chosen label and
            // (97, 80, 60) for the other.
            GameObject.Find("StandardText").GetComponent<TextMesh>().color = new Color((float)254 / 255, (float)232 / 255, (float)138 / 255);
            GameObject.Find("VeteranDifficulty").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("VeteranDifDisable", typeof(Sprite));
            GameObject.Find("VeteranText").GetComponent<TextMesh>().color = new Color((float)97 / 255, (float)80 / 255, (float)60 / 255);
        }
        else if (buttonName == "VeteranDifficulty")
        {
            veteran = true;
            GameObject.Find("StandardDifficulty").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("StandardDifDisable", typeof(Sprite));
            GameObject.Find("StandardText").GetComponent<TextMesh>().color = new Color((float)97 / 255, (float)80 / 255, (float)60 / 255);
            GameObject.Find("VeteranDifficulty").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("VeteranDifEnable", typeof(Sprite));
            GameObject.Find("VeteranText").GetComponent<TextMesh>().color = new Color((float)254 / 255, (float)232 / 255, (float)138 / 255);
        }
        else if (buttonName == "SelectDifficultyButton")
        {
            // Pressed look at about 0.85; release restores 0.9.
            GameObject.Find("SelectDifficultyButton").transform.localScale = new Vector3(0.85f, 0.859f, 0.85f);
        }
    }

    public override void ButtonUp(string buttonName, GameObject go)
    {
        if (buttonName == "SelectDifficultyButton")
        {
            _Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_SETTED] = true;
            _Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_VETERAN] = veteran;
            _Save.Save();
            GameObject.Find("SelectDifficultyButton").transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            GameObject.Find("Chamber").GetComponent<Chamber>().StartCoroutine(Chamber.BeginCoroutine());
            // The Animator is enabled only once a difficulty is confirmed.
            GetComponent<Animator>().enabled = true;
        }
    }

    /// <summary>
    /// Destroys the panel; Start destroys it directly when skipping.
    /// </summary>
    public void IsOut()
    {
        Destroy(this.gameObject);
    }
    void Update()
    {
        // Logs the current choice every frame.
        Debug.Log(veteran);
    }
}
