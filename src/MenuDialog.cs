/*
 * Drives one shared pop-up dialog that shows details for equipment, upgrades, enemies or
 * achievements. Start looks up each scene object once and stores it in static fields, so the
 * static Show methods can be called from anywhere but only after Start has run. Each Show method
 * plays the paper sound if the dialog is not already in and calls HideEverything to reset the
 * shared layout and park all four panels at z = 10. It then brings its own panel forward to z =
 * -0.1, remembers the calling MenuColumn and item, and sets the Animator's menuDialogIn flag.
 * Releasing a dialog button either closes the dialog through DialogOut or hands the stored item
 * back to that MenuColumn.
 */
using UnityEngine;
using System.Collections;

public class MenuDialog : ButtonBar
{
	/// <summary>
	/// DialogType codes read by the switch statements in ShowEquipmentDialog and ShowUpgradeDialog;
	/// a value matching no case enables no action button.
	/// </summary>
	public const int NO_BUTTON = 0;
	public const int GET_IT = 1;
	public const int UPGRADE = 2;
	
	/// <summary>
	/// Root of the dialog. Its Animator holds the menuDialogIn flag, and its first MonoBehaviour
	/// runs the sound coroutine, because static methods cannot start coroutines themselves.
	/// </summary>
	private static GameObject dialog;

	//Buttons
	private static GameObject getItButton;
	private static GameObject upgradeButton;
	
	//Global Dialog stuff
	private static TextMesh dialogName;
	private static GameObject dialogPicture;
	
	private static GameObject dialogTexts;
	private static TextMesh dialogText1;
	private static TextMesh dialogText2;
	private static TextMesh dialogText3;
	
	//Equipment Specific
	private static GameObject dialogEquipment;
	private static TextMesh equipmentPrice;
	private static TextMesh equipmentArmor;
	private static TextMesh equipmenHP;
	private static TextMesh equipmnetMagic;
	private static TextMesh equipmentStrentg;
	
	//Upgrades Specific
	private static GameObject dialogUpgrade;
	private static GameObject upgradeLevelPoint;
	private static TextMesh upgradeLevelPointText;
	
	//Enemies Specific
	private static GameObject dialogEnemy;
	private static TextMesh enemyLifePoints;
	private static TextMesh enemyStrength;
	private static TextMesh enemyArmor;
	
	//Achivements Specific
	private static GameObject dialogAchivement;
	private static TextMesh achivementShortText1;
	private static TextMesh achivementShortText2;
	private static TextMesh achivementValue1;
	private static TextMesh achivementValue2;
	private static TextMesh achivementValue3;
	private static TextMesh achivementValueMin;
	
	/// <summary>
	/// The MenuColumn passed to the latest Show call. DialogOut and ButtonUp call into it, so a
	/// Show method must run before either of them.
	/// </summary>
	private static MenuColumn menuColumn;
	
	/// <summary>
	/// Item name from the latest Show call, handed back through PushBigButton when a button other
	/// than the exit button is released.
	/// </summary>
	private static string item;
	
	/// <summary>
	/// Fills every static reference by scene name. GameObject.Find only finds active objects and
	/// returns null otherwise, so the GetComponent calls throw unless each named object exists and
	/// is active at this point.
	/// </summary>
	void Start () {
		dialog = GameObject.Find("MenuDialog");
		
		getItButton = GameObject.Find("DialogButtonGetIt");
		upgradeButton = GameObject.Find("DialogButtonUpgrade");
		
		dialogName = GameObject.Find("DialogName").GetComponent<TextMesh>();
		dialogPicture = GameObject.Find("DialogPictuer");
		
		dialogTexts = GameObject.Find("DialogTexts");
		dialogText1 = GameObject.Find("DialogText1").GetComponent<TextMesh>();
		dialogText2 = GameObject.Find("DialogText2").GetComponent<TextMesh>();
		dialogText3 = GameObject.Find("DialogText3").GetComponent<TextMesh>();
		
		dialogEquipment = GameObject.Find("DialogEquipment");
		equipmentPrice = GameObject.Find("DialogEquipmentGoldText").GetComponent<TextMesh>();
		equipmentArmor = GameObject.Find("DialogEquipmentArmor").GetComponent<TextMesh>();
		equipmenHP = GameObject.Find("DialogEquipmentHP").GetComponent<TextMesh>();
		equipmnetMagic = GameObject.Find("DialogEquipmentMagic").GetComponent<TextMesh>();
		equipmentStrentg = GameObject.Find("DialogEquipmentStrength").GetComponent<TextMesh>();
		
		dialogUpgrade = GameObject.Find("DialogUpgrade");
		upgradeLevelPoint = GameObject.Find("DialogUpgradeLevelPoint");
		upgradeLevelPointText = GameObject.Find("DialogUpgradeLevelPointValueText").GetComponent<TextMesh>();
		
		dialogEnemy = GameObject.Find("DialogEnemy");
		enemyLifePoints = GameObject.Find("DialogEnemyLifePoints").GetComponent<TextMesh>();
		enemyStrength = GameObject.Find("DialogEnemyStrength").GetComponent<TextMesh>();
		enemyArmor = GameObject.Find("DialogEnemyArmor").GetComponent<TextMesh>();
		
		dialogAchivement = GameObject.Find("DialogAchivement");
		achivementShortText1 = GameObject.Find("DialogAchivementText1").GetComponent<TextMesh>();
		achivementShortText2 = GameObject.Find("DialogAchivementText2").GetComponent<TextMesh>();
		achivementValue1 = GameObject.Find("DialogAchivementNum1").GetComponent<TextMesh>();
		achivementValue2 = GameObject.Find("DialogAchivementNum2").GetComponent<TextMesh>();
		achivementValue3 = GameObject.Find("DialogAchivementNum3").GetComponent<TextMesh>();
		achivementValueMin = GameObject.Find("DialogAchivementNumAll").GetComponent<TextMesh>();
	}
	
	/// <summary>
	/// Yields once with a zero-second wait, so playback happens on a later frame, then plays the
	/// AudioSource on the object named PaperSound.
	/// </summary>
	public static IEnumerator DialogSound()
	{
		yield return new WaitForSeconds(0);
		GameObject music = GameObject.Find("PaperSound");
		music.GetComponent<AudioSource>().Play();
	}
	
	public static void ShowEquipmentDialog(MenuColumn sender, string ItemName, int DialogType, string picture, string name, string text1, string text2, string text3, float price, float hp, float s, float mp, float a, bool clothe)
	{
		// The open sound plays only when the dialog is not already in, so switching from one
		// dialog straight to another stays silent.
		if(!dialog.GetComponent<Animator>().GetBool("menuDialogIn"))
		{
			dialog.GetComponent<MonoBehaviour>().StartCoroutine(DialogSound());
		}
		HideEverything();
		
		// This must come after HideEverything, which resets the picture scale to 1; clothing
		// pictures are then drawn at 85 %.
		if(clothe)
		{
			dialogPicture.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		}
		
		// Brings the equipment panel in front of the z = 10 that HideEverything gave it. Its x is
		// set again in the switch.
		dialogEquipment.transform.localPosition = new Vector3(dialogEquipment.transform.localPosition.x, dialogEquipment.transform.localPosition.y, -0.1f);
		dialogName.GetComponent<MeshRenderer>().enabled = true;
		dialogPicture.GetComponent<Renderer>().enabled = true;
		
		menuColumn = sender;
		item = ItemName;
		dialog.GetComponent<Animator>().SetBool("menuDialogIn", true);
		
		// HideEverything does not touch the price renderers, so each case sets them itself.
		// NO_BUTTON hides the price text and its children, and the two button cases show them
		// again.
		switch (DialogType) {
				case NO_BUTTON:
					dialogEquipment.transform.localPosition = new Vector3(10.1f, dialogEquipment.transform.localPosition.y, -0.1f);
					dialogTexts.transform.localPosition = new Vector3(11.3f, 1.5f, -0.1f);
					dialogName.transform.localPosition = new Vector3(9.0f, dialogName.transform.localPosition.y, -0.1f);
					dialogPicture.transform.localPosition = new Vector3(5f, dialogPicture.transform.localPosition.y, -0.2f);
					foreach (Renderer r in equipmentPrice.GetComponentsInChildren<Renderer>()) {
						r.enabled = false;
					}
					break;
				case GET_IT:
					dialogEquipment.transform.localPosition = new Vector3(9.1f, dialogEquipment.transform.localPosition.y, -0.1f);
					dialogTexts.transform.localPosition = new Vector3(10.25f, 1.5f, -0.1f);
					getItButton.GetComponent<Renderer>().enabled = true;
					getItButton.GetComponent<Collider2D>().enabled = true;
					equipmentPrice.GetComponent<Renderer>().enabled = true;
					foreach (SpriteRenderer sprite in equipmentPrice.GetComponentsInChildren<SpriteRenderer>()) {	
						sprite.enabled = true;
					}
					break;
				case UPGRADE:
					dialogEquipment.transform.localPosition = new Vector3(9.1f, dialogEquipment.transform.localPosition.y, -0.1f);
					dialogTexts.transform.localPosition = new Vector3(10.25f, 1.5f, -0.1f);
					upgradeButton.GetComponent<Renderer>().enabled = true;
					upgradeButton.GetComponent<Collider2D>().enabled = true;
					equipmentPrice.GetComponent<Renderer>().enabled = true;
					foreach (SpriteRenderer sprite in equipmentPrice.GetComponentsInChildren<SpriteRenderer>()) {	
						sprite.enabled = true;
					}
					break;
		}
		
		dialogName.text = name;
		dialogPicture.GetComponent<SpriteRenderer>().sprite = Resources.Load(picture, typeof(Sprite)) as Sprite;
		dialogText1.text = text1.ToUpper();
		dialogText2.text = text2.ToUpper();
		dialogText3.text = text3.ToUpper();
		// The cast truncates toward zero, so a price of 12.9 shows as 12.
		equipmentPrice.text = "" + (int)price;
		
		// A zero bonus shows a bare 0. Any other bonus gets a plus sign, and armor also gets a
		// percent sign, so a = 5 gives "+5 %" and hp = 20 gives "+20".
		equipmentArmor.text = a == 0 ? "0" : ("+" + a + " %");
		equipmenHP.text =	hp == 0 ? "0" : ("+" + hp);
		equipmnetMagic.text = mp == 0 ? "0" : ("+" + mp);
		equipmentStrentg.text = s == 0 ? "0" : ("+" + s);
	}
	
	public static void ShowUpgradeDialog(MenuColumn sender, string ItemName, int DialogType, string picture, string name, string text1, string text2, string text3, int value, float iconScale)
	{
		if(!dialog.GetComponent<Animator>().GetBool("menuDialogIn"))
		{
			dialog.GetComponent<MonoBehaviour>().StartCoroutine(DialogSound());
		}
		HideEverything();
		
		dialogUpgrade.transform.localPosition = new Vector3(dialogUpgrade.transform.localPosition.x, dialogUpgrade.transform.localPosition.y, -0.1f);
		dialogName.GetComponent<MeshRenderer>().enabled = true;
		dialogPicture.GetComponent<Renderer>().enabled = true;
		
		// iconScale replaces the scale of 1 that HideEverything has just set.
		dialogPicture.transform.localScale = new Vector3(iconScale, iconScale, iconScale);
		
		menuColumn = sender;
		item = ItemName;
		dialog.GetComponent<Animator>().SetBool("menuDialogIn", true);
		
		// Only NO_BUTTON and UPGRADE have cases here.
		switch (DialogType) {
				case NO_BUTTON:
					dialogUpgrade.transform.localPosition = new Vector3(10.1f, dialogEquipment.transform.localPosition.y, -0.1f);
					dialogName.transform.localPosition = new Vector3(9.6f, dialogName.transform.localPosition.y, -0.1f);
					dialogPicture.transform.localPosition = new Vector3(5.3f, dialogPicture.transform.localPosition.y, -0.2f);
					dialogTexts.transform.localPosition = new Vector3(9.6f, 1.623549f, -0.1f);
					foreach (Renderer r in upgradeLevelPoint.GetComponentsInChildren<Renderer>()) {
						r.enabled = false;
					}
					break;
				case UPGRADE:
					dialogUpgrade.transform.localPosition = new Vector3(9.1f, dialogEquipment.transform.localPosition.y, -0.1f);
					dialogTexts.transform.localPosition = new Vector3(8.33f, 1.623549f, -0.1f);
					dialogName.transform.localPosition = new Vector3(8.33f, 2.3f, -0.1f);
					upgradeButton.GetComponent<Renderer>().enabled = true;
					upgradeButton.GetComponent<Collider2D>().enabled = true;
					foreach (Renderer r in upgradeLevelPoint.GetComponentsInChildren<Renderer>()) {
						r.enabled = true;
					}
					// In this dialog the value argument is shown as the upgrade price, so 3
					// becomes "price: 3".
					upgradeLevelPointText.text = "price: " + value;
					break;
		}
		dialogName.text = name;
		dialogPicture.GetComponent<SpriteRenderer>().sprite = Resources.Load(picture, typeof(Sprite)) as Sprite;
		dialogText1.text = text1.ToUpper();
		dialogText2.text = text2.ToUpper();
		dialogText3.text = text3.ToUpper();
	}
	
	public static void ShowEnemyDialog(MenuColumn sender, string ItemName, string picture, string name, string lifePoints, string strength, string armor, string text1, string text2, string text3)
	{
		if(!dialog.GetComponent<Animator>().GetBool("menuDialogIn"))
		{
			dialog.GetComponent<MonoBehaviour>().StartCoroutine(DialogSound());
		}
		HideEverything();
		
		// Unlike the other panels, the enemy panel gets a fixed position instead of keeping its x
		// and y.
		dialogEnemy.transform.localPosition = new Vector3(0f, 0.05f, -0.1f);
		dialogName.GetComponent<MeshRenderer>().enabled = true;
		dialogPicture.GetComponent<Renderer>().enabled = true;
		
		menuColumn = sender;
		item = ItemName;
		dialog.GetComponent<Animator>().SetBool("menuDialogIn", true);
		dialogPicture.GetComponent<SpriteRenderer>().sprite = Resources.Load(picture, typeof(Sprite)) as Sprite;
		dialogName.transform.localPosition = new Vector3(10.4f, 2.3f, -0.1f);
		dialogName.text = name;
		
		dialogTexts.transform.localPosition = new Vector3(10.4f, 1.5f, -0.1f);
		dialogText1.text = text1.ToUpper();
		dialogText2.text = text2.ToUpper();
		dialogText3.text = text3.ToUpper();
		
		enemyLifePoints.text = lifePoints.ToString();
		enemyStrength.text = strength.ToString();
		enemyArmor.text = armor;
		
		// Values longer than four characters are squeezed horizontally to a total width of about
		// 0.4, so "12345" gets an x scale of 0.08. Four characters or fewer keep 0.1, which equals
		// 0.4 / 4.
		float lifeSize = lifePoints.Length > 4 ? 0.4f / lifePoints.Length : 0.1f;
		enemyLifePoints.transform.localScale = new Vector3(lifeSize, 0.1f, 0.1f);
		
		float strengthSize = strength.Length > 4 ? 0.4f / strength.Length : 0.1f;
		enemyStrength.transform.localScale = new Vector3(strengthSize, 0.1f, 0.1f);
		
		float armorSize = armor.Length > 4 ? 0.4f / armor.Length : 0.1f;
		enemyArmor.transform.localScale = new Vector3(armorSize, 0.1f, 0.1f);
	}
	
	public static void ShowAchivementDialog(MenuColumn sender, string ItemName, string name, string picture, int points, int minimumPoints, string pointName1, string pointName2, string text1, string text2, string text3)
	{
		if(!dialog.GetComponent<Animator>().GetBool("menuDialogIn"))
		{
			dialog.GetComponent<MonoBehaviour>().StartCoroutine(DialogSound());
		}
		HideEverything();
		
		dialogAchivement.transform.localPosition = new Vector3(dialogAchivement.transform.localPosition.x, dialogAchivement.transform.localPosition.y, -0.1f);
		dialogName.GetComponent<MeshRenderer>().enabled = true;
		dialogPicture.GetComponent<Renderer>().enabled = true;
		
		menuColumn = sender;
		item = ItemName;
		dialog.GetComponent<Animator>().SetBool("menuDialogIn", true);
		
		// Names longer than 17 characters shrink by 0.05 per extra character. A 21-character name
		// gives 1 - 4 * 0.05 = 0.8, which is multiplied into the 0.165 width set by
		// HideEverything, giving 0.132.
		float newScale = 1f - (name.Length > 17 ? name.Length - 17 : 0) * 0.05f;
		// A minimumPoints of 1 means the achievement shows no counter, so the name and texts sit
		// at x = 9.4 instead of 7.9.
		dialogName.transform.localPosition = new Vector3(minimumPoints == 1 ? 9.4f : 7.9f, 2.3f, -0.1f);
		dialogName.transform.localScale = new Vector3(dialogName.transform.localScale.x * newScale, dialogName.transform.localScale.y, 0.01f);
		dialogName.text = name;
		
		// Until points reach minimumPoints, the picture is replaced by the UnknownDialogAchivement
		// sprite.
		picture = points < minimumPoints ? "UnknownDialogAchivement" : picture;
		dialogPicture.GetComponent<SpriteRenderer>().sprite = Resources.Load(picture, typeof(Sprite)) as Sprite;
		
		dialogTexts.transform.localPosition = new Vector3(minimumPoints == 1 ? 9.4f : 7.9f, 1.6f, -0.1f);
		dialogText1.text = text1.ToUpper();
		dialogText2.text = text2.ToUpper();
		dialogText3.text = text3.ToUpper();
		
		// When minimumPoints is 1 the counter texts keep their old values, because the renderer
		// lines below hide them.
		if(minimumPoints == 1) {
		} else {
			achivementShortText1.text = pointName1.ToUpper();
			achivementShortText2.text = pointName2.ToUpper();
			// Splits points into three digit fields: 347 gives 3, 4 and 7, and 47 gives 0, 4 and
			// 7. From 1000 up, the first field holds every digit above the last two, so 1234 gives
			// 12, 3 and 4.
			achivementValue1.text = (points / 100).ToString();
			achivementValue2.text = ((points / 10) % 10).ToString();
			achivementValue3.text = (points % 10).ToString();
			achivementValueMin.text = "/" + minimumPoints;
		}
		
		// Shows the counter background and fields whenever minimumPoints is not 1. This uses the
		// legacy renderer property and looks up the foreground object by name on each call.
		GameObject.Find ("DialogAchivementForground").renderer.enabled = !(minimumPoints == 1);
		dialogAchivement.renderer.enabled = !(minimumPoints == 1);
		achivementShortText1.renderer.enabled = !(minimumPoints == 1);
		achivementShortText2.renderer.enabled = !(minimumPoints == 1);
		achivementValue1.renderer.enabled = !(minimumPoints == 1);
		achivementValue2.renderer.enabled = !(minimumPoints == 1);
		achivementValue3.renderer.enabled = !(minimumPoints == 1);
		achivementValueMin.renderer.enabled = !(minimumPoints == 1);
	}
	
	/// <summary>
	/// Plays the sound on every call, clears the Animator flag and deselects the stored column, so
	/// a Show call must have set menuColumn first. Only the button colliders are switched off here;
	/// their renderers stay as they are until the next HideEverything.
	/// </summary>
	public static void DialogOut()
	{
		dialog.GetComponent<MonoBehaviour>().StartCoroutine(DialogSound());
		dialog.GetComponent<Animator>().SetBool("menuDialogIn", false);
		menuColumn.Deselect();
		
		getItButton.GetComponent<Collider2D>().enabled = false;
		upgradeButton.GetComponent<Collider2D>().enabled = false;
	}
	
	public override void ButtonDown(string buttonName, GameObject go)
	{
		// Enlarges the pressed button by 10 % in x and y. ButtonUp divides by the same factor, so
		// a press and release take a scale of 1.0 to 1.1 and back again. Both methods set z to 1.
		go.transform.localScale = new Vector3(go.transform.localScale.x * 1.1f, go.transform.localScale.y * 1.1f, 1f);
	}
	
	public override void ButtonDrag(string buttonName, GameObject go)
	{
	}
	
	public override void ButtonUp(string buttonName, GameObject go)
	{
		go.transform.localScale = new Vector3(go.transform.localScale.x / 1.1f, go.transform.localScale.y / 1.1f, 1f);
		// The button named DialogExit closes the dialog. Any other button name passes the stored
		// item to the stored column's PushBigButton.
		if(buttonName == "DialogExit")
		{
			DialogOut();
		} else
		{
			menuColumn.PushBigButton(item);
		}
	}
	
	/// <summary>
	/// Resets the shared layout before each Show method. It pushes all four panels to z = 10 while
	/// keeping their x and y, hides the name and picture, and restores their default position and
	/// scale. This stops values left by an earlier dialog, such as a shrunken achievement name or a
	/// custom icon scale, from carrying over.
	/// </summary>
	private static void HideEverything()
	{
		dialogEquipment.transform.localPosition = new Vector3(dialogEquipment.transform.localPosition.x, dialogEquipment.transform.localPosition.y, 10f);
		dialogUpgrade.transform.localPosition = new Vector3(dialogUpgrade.transform.localPosition.x, dialogUpgrade.transform.localPosition.y, 10f);
		dialogEnemy.transform.localPosition = new Vector3(dialogEnemy.transform.localPosition.x, dialogEnemy.transform.localPosition.y, 10f);
		dialogAchivement.transform.localPosition = new Vector3(dialogAchivement.transform.localPosition.x, dialogAchivement.transform.localPosition.y, 10f);
		
		dialogName.GetComponent<MeshRenderer>().enabled = false;
		dialogPicture.GetComponent<Renderer>().enabled = false;
		
		dialogName.transform.localPosition = new Vector3(8.2f, 2.3f, -0.1f);
		dialogName.transform.localScale = new Vector3(0.165f, 0.14f, 0.01f);
		dialogPicture.transform.localPosition = new Vector3(4.2f, 1.45f, -0.2f);
		
		dialogTexts.transform.localScale = new Vector3(0.092f, 0.08f, 1f);
		
		// The buttons are hidden and switched off; each Show method turns on only its own.
		getItButton.GetComponent<Renderer>().enabled = false;
		upgradeButton.GetComponent<Renderer>().enabled = false;
		getItButton.GetComponent<Collider2D>().enabled = false;
		upgradeButton.GetComponent<Collider2D>().enabled = false;
		
		// The picture scale returns to 1 here; callers that need another size set it after calling
		// this method.
		dialogPicture.transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
