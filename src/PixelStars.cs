/*
 * Shows up to three reward stars, each hovering above a chosen person until that person dies and
 * then gliding into a centred row. StartNewStar binds a person to a free slot. Update animates
 * every started slot, counts the dead ones into Stars, and plays each star's appearance animation
 * the first time it settles. All state is static and shared, so Start must run before Restart or
 * StartNewStar touch the arrays. When every allowed star has collapsed outside NORMAL mode, the
 * game ends and a coroutine kills the remaining enemies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PixelStars : MonoBehaviour {

    private const float firtsStarX = 1.625f;
    private const float normalStarY = 0.57f;
    private const float challengeStarY = 0.57f;
    private const float starDistance = 0.12f;

    private static GameObject[] star;
    private static Person[] starPerson;
    private static bool[] starPersonStarted;
    private static int starNum;
    private static bool endOfGame;
    private static int stars;

    public static int Stars = 0;

    private DateTime lastUpdate;

    private float starY {
        get {
            return GamePlace.Mode == GameMode.CHALLENGE ? PixelStars.challengeStarY : PixelStars.normalStarY;
        }
    }

    void Start() {
		star = new GameObject[3];
        starPerson = new Person[3];
        starPersonStarted = new bool[3];
        for (int a = 0; a < 3; a++) {
            star[a] = GameObject.Find("StarFull" + (a + 1));
        }
        lastUpdate = DateTime.Now;
        starNum = 0;
        stars = 0;
        PixelStars.Stars = 0;
        for (int a = 0; a < 3; a++) {
            star[a].renderer.enabled = false;
            starPersonStarted[a] = false;
            starPerson[a] = null;
        }

	}

    public static void Restart() {
        starNum = 0;
        stars = 0;
        PixelStars.Stars = 0;
        endOfGame = false;
        for (int a = 0; a < 3; a++) {
            star[a].renderer.enabled = false;
            starPerson[a] = null;
            starPersonStarted[a] = false;
        }
    }

    /// <summary>
    /// Number of slots StartNewStar may fill: 3 in NORMAL, 1 in TUTORIAL and CHALLENGE, and 0
    /// otherwise, so in other modes no star starts.
    /// </summary>
    private static int MaxStar {
        get {
            switch ( GamePlace.Mode) {
            case GameMode.NORMAL:
                return 3;
            case GameMode.TUTORIAL:
            case GameMode.CHALLENGE:
                return 1;
            default:
                return 0;
            }
        }
    }

    #region Maney Interfa

    /// <summary>
    /// Takes the first free slot below MaxStar; when all are taken the person gets no star.
    /// </summary>
    public static void StartNewStar (Person p) {
        for (int a = 0; a < MaxStar; a++) {
            if (starPersonStarted[a] == false) {
                starPersonStarted[a] = true;
                starPerson[a] = p;
                break;
            }
        }
    }

    #endregion ManeyInterface

    void Update () {
        if (!GamePlace.Pause) {
            int colapsedStar = 0;
			int settledStars = 0;
            for (int a = 0; a < 3; a++) {
                if(starPersonStarted[a]) {
                    if (starPerson[a] == null || starPerson[a].actualHP <= 0) {
                        colapsedStar++;
                        // Centres the row on how many stars have collapsed. With starNum 1, slot 0
                        // goes to 1.625 + 2 × 0.06 = 1.745; with starNum 3 it goes to 1.625.
                        float finalPosX = PixelStars.firtsStarX + (3 - starNum) * PixelStars.starDistance / 2 + a * PixelStars.starDistance;
                        bool moving = false;
                        // Exact comparison works because a finished glide sets the position
                        // exactly on the slot. A later rise of starNum moves the slot and restarts
                        // the glide.
                        if (star[a].transform.localPosition.x != finalPosX || star[a].transform.localPosition.y != this.starY) {
                            if (Wizard.ActualHP > 0) {
                                starNum = Mathf.Max(starNum, colapsedStar);

                                float disX = star[a].transform.localPosition.x - finalPosX;
                                float disY = star[a].transform.localPosition.y - this.starY;
                                float distance = (float)Math.Sqrt(disX * disX + disY * disY);
                                // Speed grows with the square root of the remaining distance, with
                                // a floor of 0.1. At distance 0.5 and 0.02 s the step is 0.03, so
                                // convert is 0.94 and keeps 94% of the offset. A step reaching
                                // past the slot snaps to it.
                                float moveDist = (float)(DateTime.Now - lastUpdate).TotalSeconds * 1.5f * Mathf.Max((float)Math.Sqrt(2 * distance), 0.1f);
                                float convert = moveDist < Mathf.Abs(distance) ? (Mathf.Abs(distance) - moveDist) / Mathf.Abs(distance) : 0;
                                star[a].transform.localPosition = new Vector3(finalPosX + disX * convert, this.starY + disY * convert, -5f);
                                moving = true;
                            }
						}
                        // A star also counts as settled when the wizard is dead and it cannot
                        // move.
                        if (!moving) {
						    settledStars++;
						    // stars counts how many have already played NewStar, so each star
						    // plays it once.
						    if(settledStars > stars){
							    star[a].animation.Play("NewStar");
							    KillEnemies();
							    stars++;
						    }
                            if (colapsedStar == MaxStar && !endOfGame && Wizard.ActualHP > 0) {
                                endOfGame = true;
                                // NORMAL mode does not end the round here.
                                if (GamePlace.Mode != GameMode.NORMAL) {
                                    GamePlace.EndGame();
                                    StartCoroutine(KillEnemies());
                                }
                            }
                        }
                    }
                    else {
                        // While the person is alive, the star sits beside the person's life bar
                        // and bobs by 0.02 with a sine phased by the person's ID.
                        Vector3 lifeBar = starPerson[a].GetComponentInChildren<LifeBar>().transform.localPosition;
                        Vector3 pos = starPerson[a].transform.localPosition;
                        Vector3 eyeToCenter = starPerson[a].GetComponentInChildren<LifeBar>().transform.localScale;
                        float newYstar = 0.02f * UnityEngine.Mathf.Sin((float)GamePlace.getTime().TotalSeconds * 2 + starPerson[a].ID);
                        star[a].transform.localPosition = new Vector3(pos.x + eyeToCenter.x * 0.7f, lifeBar.y + newYstar, pos.z);
                        star[a].renderer.enabled = true;
                    }
                }
            }
            PixelStars.Stars = colapsedStar;
            if (settledStars == MaxStar) {
                KillEnemies();
            }
        }
        // Updated even while paused, so the first frame after a pause does not jump the stars.
        lastUpdate = DateTime.Now;
    }

    /// <summary>
    /// Every 0.2 s sets one randomly chosen living enemy's HP to zero, until no enemy is left
    /// alive.
    /// </summary>
    private System.Collections.IEnumerator KillEnemies() {
        int total = 1;
        while (total > 0) {
            yield return new WaitForSeconds(0.2f);
            total = 0;
            List<Person> alive = new List<Person>();
            foreach (Person p in GamePlace.enemies.GetComponentsInChildren<Person>()) {
                if (p.actualHP > 0f) {
                    alive.Add(p);
                    total++;
                }
            }
            if (total > 0) {
                // Range with ints excludes the upper bound, so every live enemy can be picked.
                int random = UnityEngine.Random.Range(0, total);
                alive[random].actualHP = 0f;
            }
        }
    }
}
