/*
 * Drives the clothes menu column. It shows which clothes are locked, not yet owned or upgraded,
 * buys the next level of a clothe for gold, and selects the clothe to wear. StartUp redraws every
 * tile and the new-purchase badge from the save data, and PushBigButton calls it again after each
 * purchase. ShowDialog selects an owned clothe and opens an equipment dialog whose button depends
 * on the clothe's level, while CanYouBuyClothe and canBuyNewClothe apply the same price, gold and
 * unlock rules.
 */
using System;
using UnityEngine;

public class ClothesTable : MenuColumn
{
    /// <summary>
    /// Marker placed over the tile of the worn clothe.
    /// </summary>
    private GameObject selected;
    private GameObject chlotesNew;
    /// <summary>
    /// Wizard preview whose Type parameter is the number of the worn clothe.
    /// </summary>
    private Animator wizard;

    //------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    //------------------------------------------------
    public ClothesTable()
    {

    }

    //------------------------------------------------
    /// <summary>
    /// Start columnmenu
    /// </summary>
    //------------------------------------------------
    public override void StartUp()
    {
        // Get gameobjects        
        selected = GameObject.Find("ChoosenClothe");
        chlotesNew = GameObject.Find("ChlotesNew"); 
        wizard = GameObject.Find("Wizard").GetComponent<Animator>();
        // Update wizard
        wizard.SetInteger("Type", _Save.saveData.CurrentEvolution.currentClothe); 
        
        // Becomes true when any unlocked clothe is not owned yet, which turns on the ChlotesNew
        // badge.
        bool buyNew = false; 
        
        // Check selected cloth
        String buttonName = _Save.saveData.CurrentEvolution.currentClothe + "_Clothe";
        // Tiles are named "<number>_Clothe"; the marker takes the tile's position with z lowered
        // by 0.1 so it sits in front of the tile in depth.
        selected.transform.localPosition = GameObject.Find(buttonName).transform.localPosition + new Vector3(0,0,-0.1f);
        
        // Update all images boy level
        for (int i = 0; i < 10; i++)
        {
            // Get gameobjects    
            GameObject cloth_Locked = GameObject.Find(i + "_Clothe_Locked");
            GameObject cloth_Disable = GameObject.Find(i + "_Clothe_Disable");
            GameObject cloth_1_Maxup1 = GameObject.Find(i + "_Clothe_Up1");
            GameObject cloth_1_Maxup2 = GameObject.Find(i + "_Clothe_Up2");
            GameObject cloth_1_Maxup3 = GameObject.Find(i + "_Clothe_Up3");
        
            // Clothe i unlocks with stage i. For example, with UnlockedStage 3, clothes 0 to 3 are
            // open and 4 to 9 show the locked overlay.
            if (_Save.saveData.CurrentStages.UnlockedStage < i)
            {
                // isLocked
                cloth_Locked.GetComponent<Renderer>().enabled = true;
                cloth_Disable.GetComponent<Renderer>().enabled = true;
            }
            else
            {
                // A level of 0 or below means not owned: the tile is greyed and counts toward the
                // badge.
                if (_Save.saveData.CurrentEvolution.clothes[i] <= 0)
                {
                    cloth_Disable.GetComponent<Renderer>().enabled = true;
                    buyNew = true;
                }
                else
                {
                    // All upgrade marks are cleared first so at most one shows: level 2 shows Up1,
                    // level 3 shows Up2, level 4 shows Up3, and level 1 shows none.
                    cloth_1_Maxup1.GetComponent<Renderer>().enabled = false;
                    cloth_1_Maxup2.GetComponent<Renderer>().enabled = false;
                    cloth_1_Maxup3.GetComponent<Renderer>().enabled = false;
                    cloth_Disable.GetComponent<Renderer>().enabled = false;
                    
                    if (_Save.saveData.CurrentEvolution.clothes[i] == 2)
                    {   
                        cloth_1_Maxup1.GetComponent<Renderer>().enabled = true;          
                    }
                    else if (_Save.saveData.CurrentEvolution.clothes[i] == 3)
                    {   
                        cloth_1_Maxup2.GetComponent<Renderer>().enabled = true;          
                    }
                    else if (_Save.saveData.CurrentEvolution.clothes[i] == 4)
                    {   
                        cloth_1_Maxup3.GetComponent<Renderer>().enabled = true;          
                    }                
                }
            }
        }
                
        chlotesNew.GetComponent<Renderer>().enabled = buyNew;
    }

    //------------------------------------------------
    /// <summary>
    /// Can you buys a cloth
    /// </summary>
    //------------------------------------------------
    public static bool CanYouBuyClothe(int i)
    {
        // The price is for the next level and is based on the current one. Buying needs enough
        // gold, a level below the maximum of 4, and a clothe whose stage is unlocked.
        int price = Points.GetEquipmentPoint(i, _Save.saveData.CurrentEvolution.clothes[i], Equipment.Clothe, Property.Price);
        bool locked = i > _Save.saveData.CurrentStages.UnlockedStage;
        
        bool result = _Save.saveData.CurrentEvolution.Gold >= price && _Save.saveData.CurrentEvolution.clothes[i] != 4 && !locked;
        return result;

    }

    //------------------------------------------------
    /// <summary>
    /// Can you buys a cloth
    /// </summary>
    //------------------------------------------------
    public static bool canBuyNewClothe()
    {
        // Checks the clothe tied to the highest unlocked stage.
        int i = _Save.saveData.CurrentStages.UnlockedStage;
        return CanYouBuyClothe(i);
    }

    //------------------------------------------------
    /// <summary>
    /// PushBigButton
    /// </summary>
    //------------------------------------------------
    public override void PushBigButton(String Item)
    {
        // Item starts with the one-digit clothe number; for example, "3_Clothe" gives 3.
        int i = int.Parse(Item.Remove(1));
        
        int price = Points.GetEquipmentPoint(i, _Save.saveData.CurrentEvolution.clothes[i], Equipment.Clothe, Property.Price);
            
        // Check if we got the gold to buy next level of clothe
        if (_Save.saveData.CurrentEvolution.Gold >= price)
        {
            // Pay the price
            _Save.saveData.CurrentEvolution.Gold -= price;
            // Buying raises the level by one and puts the clothe on, and the save is written
            // before the menu and materials are refreshed.
            _Save.saveData.CurrentEvolution.clothes[i]++;
            _Save.saveData.CurrentEvolution.currentClothe = i;
            _Save.Save();
            MenuDialog.DialogOut();
            GameObject.Find(Item).GetComponent<Button>().PlayEffect();
            Chamber.UpdateMaterials();
            // StartUp redraws the tiles, the badge and the marker from the new level.
            StartUp();
            ShowGold();
        }
        else
        {
            Chamber.PointGold();
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Show description dialog
    /// </summary>
    //------------------------------------------------
    protected override void ShowDialog(String buttonName, GameObject button)
    {
        int i = int.Parse(buttonName.Remove(1));
        int level = _Save.saveData.CurrentEvolution.clothes[i];
        WizardAbility Description = Points.GetEquipmentAbilities(Equipment.Clothe, i, level, false);
        
        // Update if we not showing "new lootgear" button
        if (_Save.saveData.CurrentEvolution.clothes[i] != 0)
        {
            // Only an owned clothe becomes the worn one; an unowned tile only opens the buy
            // dialog.
            selected.transform.localPosition = button.transform.localPosition + new Vector3(0,0,-0.1f);
            wizard.SetInteger("Type", i);
            _Save.saveData.CurrentEvolution.currentClothe = i;
            _Save.Save();
        }

        int type;
        // Level 0 offers buying, level 4 is the maximum and gets no button, and levels 1 to 3
        // offer an upgrade.
        switch (level)
        {
            case 0:
                type = MenuDialog.GET_IT;
                break;
            case 4:
                type = MenuDialog.NO_BUTTON;
                break;
            default:
                type = MenuDialog.UPGRADE;
                break;
        }
        MenuDialog.ShowEquipmentDialog(this, buttonName, type, "DialogEquipment " + Description.name, Description.name, Description.text1, Description.text2, Description.text3, Description.price, Description.maxHP, Description.strength, Description.magic, Description.armor, true);
    }
}
