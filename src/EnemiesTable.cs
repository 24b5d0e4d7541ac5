/*
 * Shows which enemies have been met and describes one on request. StartUp reads the enemy number
 * from each child's name and shows that child's "Locked" overlay while GameHistory has not marked
 * the enemy. ShowDialog opens a dialog with the enemy's stats and texts.
 */
using System;
using UnityEngine;

public class EnemiesTable : MenuColumn
{
    //------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    //------------------------------------------------
    public EnemiesTable()
    {

    }

    //------------------------------------------------
    /// <summary>
    /// Start columnmenu
    /// </summary>
    //------------------------------------------------
    public override void StartUp()
    {
        // For each track
        foreach (Transform chiled in transform)
        {
            GameObject track = chiled.gameObject;
                
            int enemy = -1;
            String trackName = track.ToString();                
                
            if (!trackName.Contains("board"))
            {
                // One digit is parsed when the underscore sits at index 1, otherwise two. Children
                // containing "board" keep -1 and are skipped.
                enemy = trackName.IndexOf('_') == 1 ? int.Parse(trackName.Remove(1)) : int.Parse(trackName.Remove(2));
            }
                
            if (enemy >= 0)
            {    
                bool locked = !_Save.saveData.CurrentGameHistory.enemies[enemy];
                foreach(Transform trackChiled in track.transform)
                {
                    GameObject obj = trackChiled.gameObject;
                    if (obj.ToString().Contains("Locked"))
                    {
                        if (locked) obj.GetComponent<Renderer>().enabled = true;
                        else obj.GetComponent<Renderer>().enabled = false;
                    }
                }
            }   
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Show description dialog
    /// </summary>
    //------------------------------------------------
    protected override void ShowDialog(String buttonName, GameObject button)
    {
        int person = - 1;
        if (!buttonName.Contains("board"))
        {
            person = buttonName.IndexOf('_') == 1 ? int.Parse(buttonName.Remove(1)) : int.Parse(buttonName.Remove(2));
        }
        
        PersonAbility ability = PersonAbility.GetPersonAbility(person);
        // Each stat slot shows its custom text when one is set, otherwise the number: health and
        // strength as integers, and armor as a percentage, so 0.25 becomes "25 %".
        MenuDialog.ShowEnemyDialog(this, buttonName, ability.picture, ability.name, ability.textAbility1 != String.Empty ? ability.textAbility1 : ((int) ability.maxHP).ToString(), ability.textAbility2 != String.Empty ? ability.textAbility2 : ((int) ability.strength).ToString(), ability.textAbility3 != String.Empty ? ability.textAbility3 : (ability.armor * 100) + " %", ability.text1, ability.text2, ability.text3);
    }
}
