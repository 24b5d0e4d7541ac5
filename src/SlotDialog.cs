/*
 * Runs the save-slot dialog for three slots: choosing the active slot, and deleting a slot after a
 * yes/no prompt. Button presses arrive by name through the ButtonDown and ButtonUp overrides, and
 * the slot number is taken from the digits in that name. setVisibility shows or hides the dialog
 * and refills each slot's labels from the save data, and useChanges applies the choice.
 * beginSelected, selectedSlot and deletableSlot carry the state between these calls.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class SlotDialog : ButtonBar
{
	/// <summary>
	/// Slot that was current when the dialog first appeared; it stays 0 until setVisibility first
	/// runs.
	/// </summary>
	private int beginSelected = 0;
	private int selectedSlot = 0;
	
	private bool deletedBeginSlot = false;
	
	/// <summary>
	/// Slot waiting for delete confirmation, or 0 when none is pending.
	/// </summary>
	private int deletableSlot = 0;
	
	//override
	public override void ButtonDown(string buttonName, GameObject go)
	{
		if(buttonName.Contains("DeleteButton"))
			go.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		
		if(buttonName.Contains("Base"))
		{
			// The first run of digits in the name is the slot, e.g. Slot2Base gives 2.
			int when = int.Parse(Regex.Match(buttonName, @"\d+").Value);
			SelectedChanged(when);
			
			// Picking a slot while a delete prompt is open cancels that prompt by redrawing the
			// dialog.
			if(deletableSlot != 0)
			{
				setVisibility(true);
				deletableSlot = 0;
			}
		}
	}
	
	//override
	public override void ButtonUp(string buttonName, GameObject go)
	{
		if(buttonName.Contains("DeleteButton"))
		{
			// Any earlier pending delete is cancelled before the new prompt is set up.
			if(deletableSlot != 0)
			{
				setVisibility(true);
				deletableSlot = 0;
			}
			
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			int when = int.Parse(Regex.Match(buttonName, @"\d+").Value);
			deletableSlot = when;
			
			GameObject.Find("Slot"+when+"Base").GetComponent<Renderer>().enabled = false;
			GameObject.Find("Slot"+when+"Base").GetComponent<Collider2D>().enabled = false;
			
			GameObject.Find("Slot"+when+"Active").GetComponent<Renderer>().enabled = false;
			
			GameObject.Find("Slot"+when+"StarText").GetComponent<Renderer>().enabled = false;
			GameObject.Find("Slot"+when+"DifficultyText").GetComponent<Renderer>().enabled = false;
			
			GameObject.Find("Slot"+when+"DeleteButton").GetComponent<Renderer>().enabled = false;
			GameObject.Find("Slot"+when+"DeleteButton").GetComponent<Collider2D>().enabled = false;
			
			// The selection highlight is hidden only when it sits on the slot being deleted.
			if(when == selectedSlot)
				GameObject.Find("SlotSelected").GetComponent<Renderer>().enabled = false;
			
			GameObject.Find("SlotDelete").GetComponent<Renderer>().enabled = true;
			GameObject.Find("SlotYes").GetComponent<Collider2D>().enabled = true;
			GameObject.Find("SlotNo").GetComponent<Collider2D>().enabled = true;
			
			float posX = 0;
			switch(when)
			{
				case 1: posX = -3.26f; break;
				case 2: posX = 0.08f; break;
				case 3: posX = 3.34f; break;
			}
			
			Transform lp = GameObject.Find("SlotDelete").transform;
			lp.localPosition = new Vector3(posX, lp.localPosition.y, lp.localPosition.z);
		}
		
		if(buttonName.Contains("SlotYes"))
		{
			// Deleting the slot that was current at open makes useChanges reload even if the same
			// number stays selected.
			if(beginSelected == deletableSlot)
				deletedBeginSlot = true;
			
			_Save.saveData.DeleteSlot(deletableSlot);
			_Save.Save();
			
			deletableSlot = 0;
			
			setVisibility(true);
		}
		
		// Matches any name containing No, such as SlotNo, and cancels the pending delete.
		if(buttonName.Contains("No"))
		{
			deletableSlot = 0;
			setVisibility(true);
		}
	}
	
	public void setVisibility(bool visible)
	{
		
		if(beginSelected == 0)
		{
			beginSelected = _Save.saveData.CurrentGame;
			selectedSlot = beginSelected;
		}
		
		foreach(Renderer t in gameObject.GetComponentsInChildren<Renderer>())
		{
			t.enabled = visible;
		}
		
		foreach(Collider2D t in gameObject.GetComponentsInChildren<Collider2D>())
		{
			t.enabled = visible;
		}
		
		// The confirm prompt and its Yes/No colliders are switched off on every call, whatever
		// visible is.
		GameObject.Find("SlotDelete").GetComponent<Renderer>().enabled = false;
		GameObject.Find("SlotYes").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("SlotNo").GetComponent<BoxCollider2D>().enabled = false;
		
		if(visible)
		{
			SelectedChanged(selectedSlot);
			
			for(int i = 1; i <= 3; ++i)
			{
				bool pod = _Save.saveData.IsOpened(i);
				int all = _Save.saveData.GetStages(i).AllStar;
				
				// Unopened slots hide their details and delete button; opened ones hide the New
				// marker and show their star count and difficulty.
				if(!pod)
				{
					GameObject.Find("Slot"+i+"Active").GetComponent<Renderer>().enabled = false;
					GameObject.Find("Slot"+i+"StarText").GetComponent<Renderer>().enabled = false;
					GameObject.Find("Slot"+i+"DifficultyText").GetComponent<Renderer>().enabled = false;
					GameObject.Find("Slot"+i+"DeleteButton").GetComponent<Renderer>().enabled = false;
					GameObject.Find("Slot"+i+"DeleteButton").GetComponent<Collider2D>().enabled = false;
				}
				else
				{
					GameObject.Find("Slot"+i+"New").GetComponent<Renderer>().enabled = false;
					
					GameObject.Find("Slot"+i+"StarText").GetComponent<TextMesh>().text = all.ToString();
					GameObject.Find("Slot"+i+"DifficultyText").GetComponent<TextMesh>().text = _Save.saveData.GetGameHistory(i).otherDatas[GameHistory.DATA_DIFFICULTY_VETERAN] ? "veteran" : "standard";
					
					GameObject.Find("Slot"+i+"StarText").GetComponent<Renderer>().enabled = true;
					GameObject.Find("Slot"+i+"DifficultyText").GetComponent<Renderer>().enabled = true;
				}
			}
		}
	}	
	
	private void SelectedChanged(int num)
	{
		selectedSlot = num;
		
		float posX = 0;
		switch(num)
		{
			case 1: posX = -3.0f; break;
			case 2: posX = 0.3f; break;
			case 3: posX = 3.6f; break;
		}
		
		Transform lp = GameObject.Find("SlotSelected").transform;
		lp.localPosition = new Vector3(posX, lp.localPosition.y, lp.localPosition.z);
	}
	
	public void useChanges()
	{
		// Reloads the menu only when the slot changed or the starting slot was deleted; otherwise
		// nothing is saved.
		if(selectedSlot != _Save.saveData.CurrentGame || deletedBeginSlot)
		{
			_Save.saveData.CurrentGame = selectedSlot;
			_Save.Save();
			
			StartCoroutine(TransferScreen.ExitScreen("MenuScene"));
		}
	}
	
	
	
	
	
}
