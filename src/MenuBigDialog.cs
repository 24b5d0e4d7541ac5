/*
 * Runs the main menu's large dialog, which shows one page at a time: settings, store, credits or
 * slot change. DialogSlideIn turns on the frame, back button and shadow, starts their in
 * animations and a sound, then switches page through setPageEnabled, which hides the previous page
 * and shows the new one. The static state records the page so that GetState can report it.
 * DialogSlideOut starts the out animations and applies slot changes, and DialogOut hides the
 * dialog and resets state.
 */
using UnityEngine;

public class MenuBigDialog : ButtonBar
{

	public const int NO_STATE = 0;
	public const int SETTINGS = 1;
	public const int STORE = 2;
	public const int CREDITS = 3;
	public const int CHANGE_SLOT = 4;
	
	/// <summary>
	/// The shadow's collider being enabled marks the dialog as open for the Escape check in Update.
	/// </summary>
	private BELNODORObject shadow;
	
	private GameObject dialogPlace;
	
	private GameObject settingDialog;
	private GameObject soundBarButton;
	private GameObject musicBarButton;
	private GameObject creditsButton;
	private GameObject campaignButton;
	
	private GameObject creditsDialog;
	
	private GameObject store;
	
	/// <summary>
	/// The current page, shared through GetState; Start resets it to NO_STATE.
	/// </summary>
	private static int state;
	
	public static int GetState()
	{
		return state;
	}

	void Start ()
	{
		base.Start ();
		shadow = GameObject.Find ("DialogShadow").GetComponent<BELNODORObject> ();
		dialogPlace = GameObject.Find ("DialogPalce");
		settingDialog = GameObject.Find ("SettingsDialog");
		soundBarButton = GameObject.Find ("SoundBarButton");
		musicBarButton = GameObject.Find ("MusicBarButton");
		creditsButton = GameObject.Find ("CreditsButton");
		campaignButton = GameObject.Find ("ChangeCampaignButton");
		creditsDialog = GameObject.Find ("CreditsDialog");
		store = GameObject.Find ("Store");
		state = NO_STATE;
		setSize();
	}
	
	public void setSize()
	{
		// The shadow rectangle starts half a screen before the origin and is two screens wide and
		// high.
		shadow.setScreenSpace(-BELNODORObject.screenWidth/2,
			-BELNODORObject.screenHeight/2, BELNODORObject.screenWidth*2, BELNODORObject.screenHeight*2);			
		dialogPlace.transform.localScale = new Vector3(
			BELNODORObject.screenHeight/BELNODORObject.screenHeight, 
		 	BELNODORObject.screenHeight/BELNODORObject.screenHeight, 
			1);
	}

	public void DialogIn ()
	{

	}
	
	/// <summary>
	/// The parameter hides the static state, so setPageEnabled still compares against the stored
	/// page. The animator is set to in before the switch, so the old page is hidden first.
	/// </summary>
	public void DialogSlideIn(int state)
	{
		renderer.enabled = true;
		GameObject.Find("DialogBackButton").renderer.enabled = true;
		GameObject.Find("DialogBackButton").GetComponent<BoxCollider2D>().enabled = true;
		GetComponent<Animator>().SetBool("in", true);
		shadow.GetComponent<Animator>().SetBool("in", true);
		shadow.GetComponent<BoxCollider2D>().enabled = true;
		shadow.renderer.enabled = true;
		StartCoroutine(MenuDialog.DialogSound());
		
		setPageEnabled(state);
	}
	
	public void setPageEnabled(int newState)
	{
		if(state != newState)
		{
			// The old page is hidden only while the animator is in. A repeat request for the same
			// page is redrawn only for CHANGE_SLOT, so the slot dialog is refreshed on each open.
			if(GetComponent<Animator>().GetBool("in"))
			{
				setPageEnabled(state, false);
			}
			setPageEnabled(newState, true);
			state = newState;
		}
		else if(newState == CHANGE_SLOT)
		{
			setPageEnabled(newState, true);
		}
	}

	/// <summary>
	/// Shows or hides one page; NO_STATE and unknown values do nothing.
	/// </summary>
	private void setPageEnabled (int state, bool enabled)
	{
		switch (state) {
			case SETTINGS:
				settingDialog.GetComponent<Renderer>().enabled = enabled;
				foreach (SpriteRenderer sr in settingDialog.GetComponentsInChildren<SpriteRenderer>()){
					sr.enabled = enabled;
				}
				soundBarButton.GetComponent<CircleCollider2D> ().enabled = enabled;
				musicBarButton.GetComponent<CircleCollider2D> ().enabled = enabled;
				creditsButton.GetComponent<BoxCollider2D> ().enabled = enabled;
				campaignButton.GetComponent<BoxCollider2D> ().enabled = enabled;
				// Scroll bars are reloaded from the saved music and sound levels on every show or
				// hide, while the check marks are set only on show.
				musicBarButton.GetComponent<ScrollBar> ().SetValue (_Save.saveData.Music);   
				soundBarButton.GetComponent<ScrollBar> ().SetValue (_Save.saveData.Sounds);
				BELNODORObject.SetEnableWidthChildren(GameObject.Find("MobileSettings"), enabled);
				if(enabled){
					GameObject.Find ("showInfoChecked").renderer.enabled = _Save.saveData.showInfo;
					GameObject.Find ("vibrateChecked").renderer.enabled = _Save.saveData.vibrate;
				}
				break;
			case CREDITS:
				creditsDialog.GetComponent<Renderer>().enabled = enabled;
				break;
			case STORE:
				foreach (SpriteRenderer sr in store.GetComponentsInChildren<SpriteRenderer>()){
					sr.enabled = enabled;
				}
				foreach (BoxCollider2D box in store.GetComponentsInChildren<BoxCollider2D>()){
					box.enabled = enabled;
				}
				// full holds isDemo: in the demo the buy button and texts show, otherwise the
				// bought texts.
				bool full = _Save.saveData.isDemo;
				GameObject.Find("BuyFullGameButton").renderer.enabled = full;
				GameObject.Find("BuyGameText1").renderer.enabled = full;
				GameObject.Find("BuyGameText2").renderer.enabled = full;
				GameObject.Find("BoughtGameText1").renderer.enabled = !full;
				GameObject.Find("BoughtGameText2").renderer.enabled = !full;
				break;
			case CHANGE_SLOT:
				GameObject.Find("SlotDialog").GetComponent<SlotDialog>().setVisibility(enabled);
				break;
		}
	}

	public void DialogOut ()
	{
		BELNODORObject.SetEnableWidthChildren(gameObject, false);
		// Clearing state and the shadow collider also stops Escape from calling DialogSlideOut
		// again.
		state = NO_STATE;
		shadow.GetComponent<BoxCollider2D> ().enabled = false;
	}
	
	public void DialogSlideOut ()
	{
		shadow.GetComponent<Animator>().SetBool("in", false);
		GetComponent<Animator>().SetBool("in", false);
		// Slot changes are applied while state still reads CHANGE_SLOT; DialogOut resets it later.
		if(state == CHANGE_SLOT){
			GameObject.Find("SlotDialog").GetComponent<SlotDialog>().useChanges();
		}
		StartCoroutine(MenuDialog.DialogSound());
	}
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && shadow.GetComponent<BoxCollider2D> ().enabled) {
			DialogSlideOut ();
		}
	}
	
	public override void ButtonDown (string buttonName, GameObject go)
	{
		// Dividing by the parent's x scale keeps the pressed button at 0.95 of the parent's scale
		// whatever that scale is; ButtonUp restores 1 the same way.
		float d = .95f/go.transform.parent.localScale.x;
		go.transform.localScale = new Vector3 (d,d,d);
	}
	
	public override void ButtonDrag (string buttonName, GameObject go)
	{

	}
	
	public override void ButtonUp (string buttonName, GameObject go)
	{
		float d = 1f/go.transform.parent.localScale.x;
		go.transform.localScale = new Vector3(d,d,d);
		// With the boss killed, Credits leaves for CongratulationScene instead of showing the
		// credits page.
		if (buttonName == "CreditsButton") {
			if(_Save.saveData.CurrentGameHistory.bossKilled){
				StartCoroutine(TransferScreen.ExitScreen("CongratulationScene"));
			}else{
				GameObject.Find("Dialog").GetComponent<MenuBigDialog>().setPageEnabled(CREDITS);
			}
		}else if (buttonName == "ChangeCampaignButton") {
			GameObject.Find("Dialog").GetComponent<MenuBigDialog>().DialogSlideIn(CHANGE_SLOT);
		}else if (buttonName == "vibrateCheckBox") {
			// Turning vibration on calls PlatformDependent.Vibrate(0.75) at once.
			_Save.saveData.vibrate = !_Save.saveData.vibrate;
			GameObject.Find("vibrateChecked").renderer.enabled = _Save.saveData.vibrate;
			if(_Save.saveData.vibrate){
				PlatformDependent.Vibrate(0.75f);
			}
		}else if (buttonName == "showInfoCheckBox") {
			// Toggling the info setting also refreshes the MobileInfo panel so it reflects the new
			// value.
			_Save.saveData.showInfo = !_Save.saveData.showInfo;
			GameObject.Find("showInfoChecked").renderer.enabled = _Save.saveData.showInfo;
			GameObject.Find("MobileInfo").GetComponent<MobileInfoPanel>().FreshPanel();
		}
	}
}
