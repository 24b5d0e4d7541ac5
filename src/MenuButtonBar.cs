/*
 * Handles the main menu's button bar. Every press shrinks the button, and every release restores
 * its size and then acts on the button's name. Settings and Shop slide in the big dialog, Exit
 * saves and quits, and SelectGame starts the chosen stage unless the demo limit or the stage lock
 * stops it. FreshButtons sets the state of the right-hand menu from the selected level.
 */
using System;
using UnityEngine;

public class MenuButtonBar : ButtonBar
{
    //------------------------------------------------
    /// <summary>
    /// Button down
    /// </summary>
    //------------------------------------------------
    public override void ButtonDown(String buttonName, GameObject go)
    {
        // Unlike the menu columns, every button here gets the pressed scale, and nothing goes to
        // the base class.
        go.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
    }

    //------------------------------------------------
    /// <summary>
    /// Button up
    /// </summary>
    //------------------------------------------------
    public override void ButtonUp(String buttonName, GameObject go)
    {
        go.transform.localScale = new Vector3(1f,1f,1f);
        if (buttonName.Equals("SettingsButton"))
        {
            // We pushed the settings button
            GameObject goDialog = GameObject.Find("Dialog");
            MenuBigDialog menuDialog = goDialog.GetComponent<MenuBigDialog>();
            menuDialog.DialogSlideIn(MenuBigDialog.SETTINGS);
        }
        else if (buttonName.Equals("ShopButton"))
        {
            // We pushed the shop button
            GameObject goDialog = GameObject.Find("Dialog");
            MenuBigDialog menuDialog = goDialog.GetComponent<MenuBigDialog>();
            menuDialog.DialogSlideIn(MenuBigDialog.STORE);
        }
        else if (buttonName.Equals("ExitButton"))
        {
            // Saving first keeps progress when the application closes.
            _Save.Save();
            Application.Quit();
        }
        else if (buttonName.Equals("SelectGameButton"))
        {
            int stageSelect = LevelSelectCube.I();

            // In the demo, stage indices at or above demoLevels open dialog page 2 instead of
            // starting a game.
            if (_Save.saveData.isDemo && SaveData.demoLevels <= stageSelect)
            {
                GameObject goDialog = GameObject.Find("Dialog");
                MenuBigDialog menuDialog = (MenuBigDialog) goDialog.GetComponent<MenuBigDialog>();
                menuDialog.DialogSlideIn(2);
                return;
            }

            // We must load levels
            startGame();
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Fresh buttons
    /// </summary>
    //------------------------------------------------
    public static void FreshButtons()
    {
        if (Chamber.selectedMenu == Chamber.LEVELS_MENU)
        {
            // Only acts in the levels menu. State 2 is used when the selected level is unlocked or
            // a demo player picks a level outside the demo; otherwise state 3 is used.
            bool showMinusText = LevelSelectCube.Unlocked() || (_Save.saveData.isDemo && !LevelSelectCube.InDemoGame());
            GameObject GOright = GameObject.Find("MenuRight");
            GOright.GetComponent<Animator>().SetInteger("state", showMinusText ? 2 : 3);
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Start game
    /// </summary>
    //------------------------------------------------
    private void startGame()
    {
        int stageSelect = LevelSelectCube.I();
        // A locked stage does nothing. An unlocked one becomes both the current and the selected
        // stage and is saved before the game scene loads.
        if (_Save.saveData.CurrentStages.UnlockedStage >= stageSelect)
        {
            _Save.saveData.CurrentStages.currentStage = stageSelect;
            _Save.saveData.CurrentStages.selectedStage = stageSelect;
            _Save.Save();
            StartCoroutine(TransferScreen.ExitScreen("GameScene"));
        }
    }
}
