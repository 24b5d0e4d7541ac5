/*
 * Drives the in-game dialog: the mode-selection pages, the pause page, the end-of-battle results
 * page and the spells page, all shown over a shadow layer. Start caches every dialog object into
 * static fields, so the static entry points DialogSlideIn and setPageEnabled work only after Start
 * has run. Button presses arrive through ButtonDown and ButtonUp, which change the selected mode,
 * switch pages, start a new game, resume from pause or leave the scene. DialogSlideIn swaps the
 * visible page through setPageEnabled and plays the slide-in animation; for the results page it
 * also starts the EndGame coroutine, which saves stars and high score and animates the medals. The
 * static fields state, selectedMode, cancelable and endGame carry the dialog's situation between
 * these calls and between battles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All fields are static, so one Dialog instance is assumed; a second instance's Start would
/// overwrite the cached objects and the page state.
/// </summary>
public class Dialog : ButtonBar
{
	/// <summary>
	/// Page ids kept in state and passed to DialogSlideIn and setPageEnabled; the four mode pages
	/// share one branch of setPageEnabled.
	/// </summary>
	public const  int NORMAL		= 1;
	public const  int TRAINING		= 2;
	public const  int TUTORIAL		= 3;
	public const  int CHALLENGE		= 4;
	public const  int PAUSE			= 5;
	public const  int ENDBATTLE		= 6;
	public const  int SPELLS		= 7;
	

	
	/// <summary>
	/// The shadow's collider is enabled whenever a page slides in and disabled again only by
	/// WaitAndEndPause.
	/// </summary>
	private static  BELNODORObject			shadow;
	private static  GameObject			dialogPlace;
	private static  SpriteRenderer		shadowSprite;
	private static  BoxCollider2D		shadowBoxCollider;
 
	/// <summary>
	/// Set when the results page is shown and cleared by newGame; bigTipsButton pauses only while
	/// it is false.
	/// </summary>
	private static  bool endGame		= false;
	/// <summary>
	/// Set to true whenever the pause page is shown or hidden, and to false by the results page and
	/// by Start. While true, the mode pages show CancelButton, which goes back to pause, instead of
	/// MenuButton.
	/// </summary>
	private static  bool cancelable		= false;
	
	private static  GameObject	StartButton;
	private static  GameObject	ContinueButton;
	private static  GameObject	MenuButton;
	private static  GameObject	CancelButton;
	private static  GameObject	NormalButton;
	private static  GameObject	TrainingButton;
	private static  GameObject	TutorialButton;
	private static  GameObject	ChallengeButton;
	private static  GameObject	Choosen;
	
	private static  GameObject	NormalDialog;
	private static  GameObject	TrainingDialog;
	private static  GameObject	TutorialDialog;
	private static  GameObject	ChallengeDialog;
	private static  GameObject	pauseDialog;
	
	private static  GameObject	soundBarButton;
	private static  GameObject	musicBarButton;
	private static  TextMesh	pauseModeText;
	private static  TextMesh	pauseDifficultyText;
	private static  SpriteRenderer	helpChecked;
	
	private static  GameObject[]	Spells;
	
	private static	GameObject	endBattleDialog;
	private static	TextMesh	endBattleText1;
	private static	TextMesh	endBattleText2;
	private static	TextMesh	endBattleText3;
	private static	SpriteRenderer	endBattleMedalPlace;
	private static	GameObject	medalBronze;
	private static	GameObject	medalSilver;
	private static	GameObject	medalGold;
	private static	SpriteRenderer	goldSprite;
	private static	SpriteRenderer	silverSprite;
	private static	SpriteRenderer	bronzeSprite;
	private static	GameObject		shiningBronze;
	private static	GameObject		shiningSilver;
	private static	GameObject		shiningGold;
	private static	GameObject		newLevelUnlocked;
	private static	GameObject		upgradeYourself;
	
	private static  ScoreBoard		scoreBoard;
	private static  GamePlace		gamePlace;
	private static  GemFrame		gemFrame;
	private static  GemTable		gemTable;
	
	private static  int				tipNum = 0;
	
	/// <summary>
	/// Id of the page currently enabled; setPageEnabled(int) uses it to hide the previous page
	/// before showing a new one.
	/// </summary>
	private static	int				state;
	/// <summary>
	/// Mode picked on the mode pages; newGame copies it into GamePlace.Mode and the Choosen marker
	/// follows it.
	/// </summary>
	private static	GameMode		selectedMode;

	private static	SpriteRenderer	dialogSprite = null;

	/// <summary>
	/// Looks up every dialog object by scene name. Any missing object throws here or at first use,
	/// because the fields are used without null checks.
	/// </summary>
	void Start () 
	{
		base.Start();
		cancelable = false;
		
		shiningBronze	= GameObject.Find("ShiningBronze");
		shiningSilver	= GameObject.Find("ShiningSilver");
		shiningGold		= GameObject.Find("ShiningGold");

		dialogSprite	= (SpriteRenderer) gameObject.GetComponent("SpriteRenderer");
		shadow = GameObject.Find("DialogShadow").GetComponent<BELNODORObject>();
		shadowSprite		= (SpriteRenderer)shadow.gameObject.GetComponent("SpriteRenderer");
		shadowBoxCollider	= (BoxCollider2D)shadow.gameObject.GetComponent("BoxCollider2D");
		dialogPlace			= GameObject.Find("DialogPalce");
		scoreBoard	= GameObject.Find("ScoreBoard").GetComponent<ScoreBoard>();
		gamePlace	= GameObject.Find("Gameplace").GetComponent<GamePlace>();
		gemFrame	= GameObject.Find("GemFrame").GetComponent<GemFrame>();
		gemTable	= GameObject.Find("GemTable").GetComponent<GemTable>();
		
		
		StartButton			= GameObject.Find("GameButton");
		ContinueButton		= GameObject.Find("ContinueButton");
		MenuButton			= GameObject.Find("MenuButton");
		CancelButton		= GameObject.Find("CancelButton");
		
		NormalButton		= GameObject.Find("NormalButton");
		ChallengeButton		= GameObject.Find("ChallengeButton");
		TrainingButton		= GameObject.Find("TrainingButton");
		TutorialButton		= GameObject.Find("TutorialButton");
		
		Choosen				= GameObject.Find("Choosen");
		
		NormalDialog		= GameObject.Find("NormalDialog");
		ChallengeDialog		= GameObject.Find("ChallengeDialog");
		TrainingDialog		= GameObject.Find("TrainingDialog");
		TutorialDialog		= GameObject.Find("TutorialDialog");
		pauseDialog			= GameObject.Find("PauseDialog");
		
		soundBarButton		= GameObject.Find("SoundBarButton");
		musicBarButton		= GameObject.Find("MusicBarButton");
		pauseModeText		= GameObject.Find("PauseModeText").GetComponent<TextMesh>();
		pauseDifficultyText	= GameObject.Find("PauseDifficultyText").GetComponent<TextMesh>();
		helpChecked			= GameObject.Find("Helpchecked").GetComponent<SpriteRenderer>();

		endBattleDialog		= GameObject.Find("EndBattleDialog");
		endBattleText1		= GameObject.Find("EndGameText1").GetComponent<TextMesh>();
		endBattleText2		= GameObject.Find("EndGameText2").GetComponent<TextMesh>();
		endBattleText3		= GameObject.Find("EndGameText3").GetComponent<TextMesh>();
		
		medalBronze			= GameObject.Find("MedalBronze");
		medalSilver			= GameObject.Find("MedalSilver");
		medalGold			= GameObject.Find("MedalGold");
		goldSprite			= medalGold.gameObject.GetComponent<SpriteRenderer>();
		silverSprite		= medalSilver.gameObject.GetComponent<SpriteRenderer>();
		bronzeSprite		= medalBronze.gameObject.GetComponent<SpriteRenderer>();
		endBattleMedalPlace	= GameObject.Find("MedalsPlace").GetComponent<SpriteRenderer>();
		
		newLevelUnlocked	= GameObject.Find("NewLevelUnlocked");
		upgradeYourself		= GameObject.Find("UpgradeYourself");
		
		
		// Fifteen upgrade icons named DialogUpgrade_0 to DialogUpgrade_14; index i matches the
		// ability index passed to Evolution.IsAbilityUnlocked.
		Spells				= new GameObject[15];
		
		for(int i = 0; i < 15; i++)
		{
			Spells[i]		= GameObject.Find("DialogUpgrade_"+i);
		}
		
		// The first page depends on progress: the Normal page once the stage star count reaches
		// TUTORIAL_DONE, otherwise the Tutorial page.
		if(_Save.saveData.CurrentStages.CurrentStageStar >= StageInformation.TUTORIAL_DONE)
		{
			setPageEnabled(NORMAL, true);
			state			= NORMAL;
		
			selectedMode	= GameMode.NORMAL;
			SetChosen(GameMode.NORMAL);
		}
		else
		{
			setPageEnabled(TUTORIAL, true);
			state			= TUTORIAL;
		
			selectedMode	= GameMode.TUTORIAL;
			SetChosen(GameMode.TUTORIAL);
		}
		
		// Without the help system, the music and sound bars move up into the space left by the
		// help checkbox, which is destroyed; later helpChecked access is wrapped in try/catch for
		// that reason.
		if(!HelpSystem.IsHelpingEnabled)
		{
			GameObject.Find("MusicBarFrame").transform.localPosition = new Vector3(0.87f, -1.8f, 0);
			GameObject.Find("SoundBarFrame").transform.localPosition = new Vector3(0.87f, -3.2f, 0);
			
			Destroy(GameObject.Find("HelpCheckBoxText"));
			Destroy(GameObject.Find("HelpCheckBox"));
		}


		// Reset again after the page setup above, which sets cancelable only on the pause and
		// results pages.
		cancelable = false;
		
		scoreBoard.Restart();
			
		setSize();

		// With zero stars the dialog and shadow start with their "in" flag false instead of
		// staying slid in.
		if(_Save.saveData.CurrentStages.CurrentStageStar == 0)
		{
			dialogSprite.gameObject.GetComponent<Animator>().SetBool("in", false);
			shadowSprite.gameObject.GetComponent<Animator>().SetBool("in", false);
		}
	}
	
	/// <summary>
	/// Moves the Choosen marker onto the button of the given mode, 0.1 units nearer the camera on z
	/// so it is drawn in front of that button; modes outside the four cases leave it where it is.
	/// </summary>
	static private void SetChosen(GameMode mode)
	{
		switch(mode)
		{
		case GameMode.TUTORIAL:
			Choosen.transform.localPosition = TutorialButton.transform.localPosition +
				new Vector3(0,0,-0.1f);
			break;
			
		case GameMode.NORMAL:
			Choosen.transform.localPosition = NormalButton.transform.localPosition +
				new Vector3(0,0,-0.1f);
			break;

		case GameMode.TRAINING:
			Choosen.transform.localPosition = TrainingButton.transform.localPosition +
				new Vector3(0,0,-0.1f);
			break;

		case GameMode.CHALLENGE:
			Choosen.transform.localPosition = ChallengeButton.transform.localPosition +
				new Vector3(0,0,-0.1f);
			break;
		}
	}
	
	public static  void ShowTipsScreen(List<int> infoList, bool popUp)
	{
	}

	public static void ShowInfo()
	{
	}
	

	
	public void setSize()
	{
		// Places the dialog at fixed world coordinates, with z at -10 to keep it in front of the
		// game scene.
		transform.position		= new Vector3(0, 0.8f, -10);

		shadow.setScreenSpace( -BELNODORObject.screenWidth/2, -BELNODORObject.screenHeight/2, BELNODORObject.screenWidth*2, BELNODORObject.screenHeight*2);
		dialogPlace.transform.localScale = new Vector3(BELNODORObject.screenHeight/BELNODORObject.screenHeight, BELNODORObject.screenHeight/BELNODORObject.screenHeight, 1);

	}
	/// <summary>
	/// Shrinks a pressed button to 95%, except a locked Challenge button (stars below GOLD), which
	/// gives no press feedback, matching ButtonUp, which ignores it.
	/// </summary>
	public override void ButtonDown ( string buttonName, GameObject go)
	{
		if(buttonName.Equals("ChallengeButton"))
		{
			if(_Save.saveData.CurrentStages.CurrentStageStar >= StageInformation.GOLD)
				go.transform.localScale = new Vector3(1,1,1) * 0.95f;
		}
		else
			go.transform.localScale = new Vector3(1,1,1) * 0.95f;
	}
	
	
	
	/// <summary>
	/// Every release first restores the button to full scale, then dispatches on the button name;
	/// names not listed do nothing beyond the rescale.
	/// </summary>
	public override void ButtonUp (string buttonName, GameObject go)
	{
		go.transform.localScale = new Vector3(1,1,1);

		// These three buttons save progress and leave the battle scene; on the finale stage they
		// lead to the congratulation scene instead of the menu.
		if(buttonName.Equals("MenuButton") || buttonName.Equals("UpgradeYourself") || buttonName.Equals("NewLevelUnlocked"))
		{
			_Save.Save();
			if(IsFinale)
				StartCoroutine(TransferScreen.ExitScreen("CongratulationScene"));
			else
				StartCoroutine(TransferScreen.ExitScreen("MenuScene"));
		}
		else
		if(buttonName.Equals("GameButton"))
		{
			if(state == Dialog.ENDBATTLE && GamePlace.Mode != GameMode.TUTORIAL)
			{
				// After a non-tutorial battle, Try Again returns to the page of the mode played
				// instead of starting at once.
				int dialogState = (selectedMode == GameMode.NORMAL ? Dialog.NORMAL
									: selectedMode == GameMode.TRAINING ? Dialog.TRAINING : Dialog.CHALLENGE);
				DialogSlideIn(dialogState);
			}
			else
			{
				// Replaying from the tutorial results page once at least one star is saved
				// switches to Normal mode, so the next game is a normal battle rather than the
				// tutorial again.
				if((GamePlace.Mode == GameMode.TUTORIAL) && state == Dialog.ENDBATTLE && _Save.saveData.CurrentStages.CurrentStageStar > 0)
				{
				    GamePlace.Mode = GameMode.NORMAL;
				    selectedMode = GameMode.NORMAL;
				}
				newGame();
			}
		}
		else
		if(buttonName.Equals("CancelButton"))
		{
		    DialogSlideIn(Dialog.PAUSE);
		}
		else
		if(buttonName.Equals("ContinueButton"))
		{
		    // Progress is saved at once, while the resume coroutine waits out the slide-out
		    // animation.
		    StartCoroutine(WaitAndEndPause());

		    _Save.Save();
		}
		else
		if(buttonName.Equals("TutorialButton"))
		{
			selectedMode	= GameMode.TUTORIAL;
			SetChosen(GameMode.TUTORIAL);
		    DialogSlideIn(Dialog.TUTORIAL);
		}
		else
		if(buttonName.Equals("NormalButton"))
		{
			// Normal and Training stay locked until the stage reaches TUTORIAL_DONE; a locked
			// press only rescales the button.
			if(_Save.saveData.CurrentStages.CurrentStageStar >= StageInformation.TUTORIAL_DONE)
			{
				selectedMode	= GameMode.NORMAL;
				SetChosen(GameMode.NORMAL);
			    DialogSlideIn(Dialog.NORMAL);
			}
		}
		else
		if(buttonName.Equals("HelpCheckBox"))
		{
			// Sets a smaller scale than the full-size reset above, so the checkbox stays visually
			// pressed.
			go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

			// DATA_HELP_SYSTEM holds the help on/off flag. The try/catch covers helpChecked, because
			// Start may destroy the help checkbox when help is disabled.
			_Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_HELP_SYSTEM] = !_Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_HELP_SYSTEM];
			try
			{
				helpChecked.enabled = _Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_HELP_SYSTEM];
			}
			catch (Exception)
			{
			}
			_Save.Save();
		}
		else
		if(buttonName.Equals("TrainingButton"))
		{
			if(_Save.saveData.CurrentStages.CurrentStageStar >= StageInformation.TUTORIAL_DONE)
			{
				selectedMode	= GameMode.TRAINING;
				SetChosen(GameMode.TRAINING);
			    DialogSlideIn(Dialog.TRAINING);
			}
		}
		else
		if(buttonName.Equals("ChallengeButton"))
		{
			// Challenge unlocks only at GOLD stars or more.
			if(_Save.saveData.CurrentStages.CurrentStageStar >= StageInformation.GOLD)
			{
				selectedMode	= GameMode.CHALLENGE;
				SetChosen(GameMode.CHALLENGE);
			    DialogSlideIn(Dialog.CHALLENGE);
			}
		}
		else
		if(buttonName.Equals("GuideButton"))
		{
		    ShowTipsScreen(GameHistory.getUnlockedTutorialList(),false);
		}
		else
		if(buttonName.Equals("NewGameButton"))
		{
		    // Reopens the mode page that matches selectedMode; any mode other than Normal,
		    // Training or Tutorial maps to the Challenge page.
		    DialogSlideIn(selectedMode == GameMode.NORMAL ? NORMAL 
															: selectedMode == GameMode.TRAINING ? TRAINING
																: selectedMode == GameMode.TUTORIAL ? TUTORIAL : CHALLENGE);
		}
		else
		if(buttonName.Equals("SpellsButton"))
		{
		    DialogSlideIn(SPELLS);
		}
		else
		if(buttonName.Equals("BackButton"))
		{
		    // The Back step runs before the tutorial system is told about leaving help.
		    Back();
		    Stage.Tutorial(TutorialEvent.BACK_FROM_HELP,null);
		}
		else
		if(buttonName.Equals("NextInfo"))
		{
			tipNum++;
		    ShowInfo();
		}
		else
		if(buttonName.Equals("PrewInfo"))
		{
			tipNum--;
		    ShowInfo();
		}
	}
	
	/// <summary>
	/// Shared by the Back button and the Escape key. While paused with time left above zero it
	/// resumes; otherwise, unless the countdown is running, it pauses a live battle or returns to
	/// the menu when the wizard has no HP or the time is zero.
	/// </summary>
	private void Back()
	{
		if(GamePlace.Pause && GamePlace.getTime().TotalSeconds > 0)
		{
			if(state == SPELLS)
			{
				StartCoroutine(WaitAndEndPause());
			}
			else
			{
			    StartCoroutine(WaitAndEndPause());
			}
			return;
		}

		// During the countdown Back does nothing, so the game cannot be paused or left before play
		// begins.
		if (!CountDown.countigDown)
	    {
			if (Wizard.ActualHP > 0 && GamePlace.getTime().TotalSeconds > 0)
	        {
		        GamePlace.PauseOn();
		        DialogSlideIn(PAUSE);
			}
			else 
                StartCoroutine(TransferScreen.ExitScreen("MenuScene"));
	    }
	}

	/// <summary>
	/// True only on stage index 9, which sends the exit buttons to the congratulation scene.
	/// </summary>
	private bool IsFinale
	{
		get { return (_Save.saveData.CurrentStages.currentStage == 9);}
	}

	/// <summary>
	/// Pauses the game unless the results page has been shown; the musicStop argument is not read.
	/// </summary>
	public static void bigTipsButton(bool musicStop)
	{
		if(!endGame)
			GamePlace.PauseOn(false);
	}
	
	/// <summary>
	/// Starts a battle in selectedMode: resets the four game components, then runs the start
	/// sequence. Tutorial and Training pass true to StartCountDown, which skips the initial gem
	/// fill and the countdown; only Normal and Challenge fade out the start music.
	/// </summary>
	public void newGame()
	{
		GamePlace.Mode = selectedMode;
		
		scoreBoard.Restart();
        gamePlace.Restart();
		gemFrame.Restart();
		gemTable.Restart();

		StartCoroutine(StartCountDown(GamePlace.Mode == GameMode.TUTORIAL || GamePlace.Mode == GameMode.TRAINING));
		if(GamePlace.Mode != GameMode.TUTORIAL && GamePlace.Mode != GameMode.TRAINING)
		{
			Audio.FadeOut(GamePlace.startMusic, 1f, true);
		}
		// Training fills the gem frame here instead, and shows the gems at once through
		// ShowGemsFirst.
		if(GamePlace.Mode == GameMode.TRAINING)
		{
			GemFrame gf = GameObject.Find("GemFrame").GetComponent<GemFrame>();
			gf.FillGemFrame(null);
			gf.StartCoroutine( gf.ShowGemsFirst());
		}
		NewTipButton.Clear();
		// Clears the results flag so bigTipsButton can pause again during the new battle.
		endGame = false;
	}

	/// <summary>
	/// Static so other classes can open a page. For the results page it also marks the game as
	/// ended and starts EndGame, passing the current star count and end time.
	/// </summary>
	public static void DialogSlideIn(int page)
	{
		if(page == ENDBATTLE)
			 endGame = true;
		
		setPageEnabled(page);
		dialogSprite.gameObject.GetComponent<Animator>().SetBool("in", true);
 		shadowSprite.gameObject.GetComponent<Animator>().SetBool("in", true);
		
		shadowBoxCollider.enabled = true;
		
		// state was just set to page by setPageEnabled, so this test is true exactly when page is
		// ENDBATTLE. A static method cannot start coroutines itself, so EndGame runs on the
		// MonoBehaviour of the scene object named Dummy.
		if(state == Dialog.ENDBATTLE)
		{
			GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(EndGame(PixelStars.Stars, GamePlace.endTime));
		}
	}
	
	
	/// <summary>
	/// Hides the current page before showing the new one; when the two are equal the hide is
	/// skipped, so the page is only re-enabled, which still refreshes its contents.
	/// </summary>
	public static void setPageEnabled(int page)
	{
		if(page != state)
			Dialog.setPageEnabled(state, false);
		
		state	= page;
		
		Dialog.setPageEnabled(page, true);
	}
	
	/// <summary>
	/// Shows or hides one page's objects. The mode pages also refresh button sprites and lock
	/// states from the saved star count each time they are enabled or disabled.
	/// </summary>
	public static void setPageEnabled(int page, bool enabled)
	{
		switch(page)
		{
		case Dialog.NORMAL:
		case Dialog.TRAINING:
		case Dialog.TUTORIAL:
		case Dialog.CHALLENGE:

			BELNODORObject.SetEnableWidthChildren (page == NORMAL	? NormalDialog		:
											  page == TRAINING	? TrainingDialog	:
											  page == TUTORIAL	? TutorialDialog	:
																  ChallengeDialog, enabled);
			// Menu and Cancel are mutually exclusive: Cancel appears only after a pause, Menu
			// otherwise.
			BELNODORObject.SetEnable		(MenuButton,		!cancelable && enabled);
			BELNODORObject.SetEnable		(StartButton,		enabled);
			StartButton.GetComponent<SpriteRenderer>().sprite 
										= Resources.Load("StartGame", typeof(Sprite)) as Sprite;			
			BELNODORObject.SetEnable		(CancelButton,		cancelable && enabled);
				
			BELNODORObject.SetEnable		(NormalButton,		enabled);
			BELNODORObject.SetEnable		(TrainingButton,	enabled);
			BELNODORObject.SetEnable		(TutorialButton,	enabled);
			BELNODORObject.SetEnable		(ChallengeButton,	enabled);
			
			Choosen.renderer.enabled = enabled;
			SetChosen(selectedMode);

			int stars = _Save.saveData.CurrentStages.CurrentStageStar;

			// One threshold unlocks both Normal and Training; a locked button gets its Disable
			// sprite and loses its collider, so it cannot be pressed.
			bool tmpCanTrait = stars >= StageInformation.TUTORIAL_DONE;
			string butName = tmpCanTrait ? "ButtonNormal" : "ButtonNormalDisable";
			NormalButton.GetComponent<SpriteRenderer>().sprite = Resources.Load(butName, typeof(Sprite)) as Sprite;			
			NormalButton.collider2D.enabled = tmpCanTrait;
			
			butName = tmpCanTrait ? "ButtonTraining" : "ButtonTrainingDisable";
			TrainingButton.GetComponent<SpriteRenderer>().sprite = Resources.Load(butName, typeof(Sprite)) as Sprite;			
			TrainingButton.collider2D.enabled = tmpCanTrait;

			bool tmpCanChal = stars >= StageInformation.GOLD;
			butName = tmpCanChal ? "ButtonChallenge" : "ButtonChallengeDisable";
			ChallengeButton.GetComponent<SpriteRenderer>().sprite = Resources.Load(butName, typeof(Sprite)) as Sprite;			
			ChallengeButton.collider2D.enabled = tmpCanChal;
			
			// The high score is formatted with two decimals and labelled in seconds, for example
			// 12.5 shows as "High Score: 12.50 s".
			GameObject.Find("NormalHighScore").GetComponent<TextMesh>().text 
					= "High Score: " +_Save.saveData.CurrentStages.CurrentStageHighScore.ToString("0.00")+" s";
			
			// Star objects 1_Star to 5_Star light up for each earned star while the page is shown;
			// with 3 stars, 1_Star to 3_Star show and 4_Star and 5_Star stay hidden.
			for( int i = 1; i <= 5; i++)
			{
				GameObject.Find(i+"_Star").renderer.enabled = stars >= i && enabled;
			}
			
			
			if(page == Dialog.NORMAL)
			{
				// Stage indexes are zero-based and resource names one-based, so stage 0 loads
				// "st1" (and "ch1" for Challenge).
				string stageImage = "st"+ (_Save.saveData.CurrentStages.currentStage+1);
				GameObject.Find("NormalPic").GetComponent<SpriteRenderer>().sprite 
					= Resources.Load(stageImage, typeof(Sprite)) as Sprite;
			}
			else
			if(page == Dialog.CHALLENGE)
			{			
				string stageImage = "ch"+ (_Save.saveData.CurrentStages.currentStage+1);
				GameObject.Find("ChallengePic").GetComponent<SpriteRenderer>().sprite = Resources.Load(stageImage, typeof(Sprite)) as Sprite;
			}

			break;
			
		case Dialog.PAUSE:
			// Set even when the pause page is being hidden, so the mode page opened next shows
			// Cancel rather than Menu.
			cancelable	= true;
			BELNODORObject.SetEnableWidthChildren(pauseDialog, enabled);
			
			// The sliders are set from the saved music and sound values each time the page
			// changes.
			musicBarButton.GetComponent<ScrollBar>().SetValue(_Save.saveData.Music);
			soundBarButton.GetComponent<ScrollBar>().SetValue(_Save.saveData.Sounds);

			BELNODORObject.SetEnable		(MenuButton,		enabled);
			BELNODORObject.SetEnable		(ContinueButton,	enabled);				
			
			StartButton.GetComponent<SpriteRenderer>().sprite 
								= Resources.Load("StartGame", typeof(Sprite)) as Sprite;			

			pauseModeText.text =	GamePlace.Mode == GameMode.TUTORIAL ?	"tutorial mode" :
									GamePlace.Mode == GameMode.TRAINING ?	"training mode" :
									GamePlace.Mode == GameMode.NORMAL ?		"normal mode" : "challenge mode";
			// DATA_DIFFICULTY_VETERAN selects the Veteran difficulty label.
			pauseDifficultyText.text =	(_Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_VETERAN] ? "Veteran" : "Standard") + " Difficulty";
			try
			{
				helpChecked.enabled = _Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_HELP_SYSTEM];
			}
			catch (Exception)
			{
			}
			break;
		
		case Dialog.ENDBATTLE:
			// The results page clears the pause flag, so the Menu button returns on the mode pages
			// that follow.
			cancelable	= false;
			BELNODORObject.SetEnableWidthChildren(endBattleDialog, enabled);
				
			// Reset to "0 s" before EndGame writes its own text into it.
			endBattleText1.text = "0 s";
			
			// When the results page is hidden, the medal shine particles are cleared and stopped
			// so they do not linger over the next page.
			if(enabled == false)
			{
				ParticleSystem.Particle[] particle = new ParticleSystem.Particle[0];
				shiningBronze.GetComponent<ParticleSystem>().SetParticles(particle, 10);
				shiningSilver.GetComponent<ParticleSystem>().SetParticles(particle, 10);
				shiningGold.GetComponent<ParticleSystem>().SetParticles(particle, 10);

				shiningBronze.GetComponent<ParticleSystem>().Stop();
				shiningSilver.GetComponent<ParticleSystem>().Stop();
				shiningGold.GetComponent<ParticleSystem>().Stop();
			}
			BELNODORObject.SetEnable		(MenuButton,		enabled);
			BELNODORObject.SetEnable		(StartButton,		enabled);				
						
			// The start button reads "TryAgain" after a normal, training or challenge battle and
			// "StartGame" after the tutorial; ButtonUp handles both through the same GameButton
			// name.
			if(GamePlace.Mode != GameMode.TUTORIAL)
				StartButton.GetComponent<SpriteRenderer>().sprite = Resources.Load("TryAgain", typeof(Sprite)) as Sprite;
			else
				StartButton.GetComponent<SpriteRenderer>().sprite = Resources.Load("StartGame", typeof(Sprite)) as Sprite;
				
			break;
			
		case Dialog.SPELLS:
			// Shows each spell icon only while the page is enabled and that ability is unlocked.
			for(int i = 0; i < 15; i++)
			{
				Spells[i].renderer.enabled  = enabled && Evolution.IsAbilityUnlocked(i);
			}
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// Drops the "in" flag on the dialog and shadow animators to play the slide-out; the shadow
	/// collider stays enabled.
	/// </summary>
	private void DialogSlideOut()
	{
		dialogSprite.GetComponent<Animator>().SetBool("in", false);
 		shadowSprite.GetComponent<Animator>().SetBool("in", false);
	}
	private void DialogOut()
	{
		SetEnableWidthChildren(false);
	}
	private void DialogIn()
	{
		renderer.enabled = true;
	}

	void Update() 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
	        Back();
	}
	
	/// <summary>
	/// Runs the results sequence. The start button's collider is disabled for the whole coroutine,
	/// so Try Again cannot be pressed until the medals finish. The medals, swords, shine particles
	/// and the two follow-up buttons are hidden first, then revealed step by step.
	/// </summary>
	private static IEnumerator EndGame(int starNum, float scoreSeconds)
	{
		StartButton.collider2D.enabled	= false;
		
		newLevelUnlocked.GetComponent<Renderer>().enabled = false;
		newLevelUnlocked.GetComponent<CircleCollider2D>().enabled = false;
		
		upgradeYourself.GetComponent<Renderer>().enabled = false;
		upgradeYourself.GetComponent<CircleCollider2D>().enabled = false;
		
		upgradeYourself.GetComponent<Animator>().SetBool("in", false);
		newLevelUnlocked.GetComponent<Animator>().SetBool("in", false);
		
		ParticleSystem.Particle[] particle = new ParticleSystem.Particle[0];
		shiningBronze.GetComponent<ParticleSystem>().SetParticles(particle, 10);
		shiningSilver.GetComponent<ParticleSystem>().SetParticles(particle, 10);
		shiningGold.GetComponent<ParticleSystem>().SetParticles(particle, 10);

		shiningBronze.GetComponent<ParticleSystem>().Stop();
		shiningSilver.GetComponent<ParticleSystem>().Stop();
		shiningGold.GetComponent<ParticleSystem>().Stop();

		bronzeSprite.enabled = false;
		silverSprite.enabled = false;
		goldSprite.enabled = false;
		
		GameObject.Find("DialogSword").GetComponent<Renderer>().enabled = false;
		GameObject.Find("DialogSword2").GetComponent<Renderer>().enabled = false;
		
		// Uj pálya unlockolodásanál
		int oldUnlockedStages = _Save.saveData.CurrentStages.UnlockedStage;
		int oldStars = _Save.saveData.CurrentStages.CurrentStageStar;
		int currentStars = PixelStars.Stars;
		
		// The saved star value is stored with a per-mode offset and only raised when the new
		// result beats it. Normal stores stars + 1 when stars is at least the old value; for
		// example, old 2 and 2 earned stores 3. Challenge stores stars + 4 when stars is above old
		// minus 4; for example, old 5 and 2 earned stores 6. Training never writes stars.
		if(GamePlace.Mode == GameMode.TUTORIAL && currentStars > oldStars)
		{
			_Save.saveData.CurrentStages.CurrentStageStar = currentStars;
			_Save.Save();
		}	
		else
		if(GamePlace.Mode == GameMode.NORMAL && currentStars > oldStars - 1)
		{
			_Save.saveData.CurrentStages.CurrentStageStar = currentStars + 1;
			_Save.Save();
		}
		else
		if(GamePlace.Mode == GameMode.CHALLENGE && currentStars > oldStars - 4)
		{
			_Save.saveData.CurrentStages.CurrentStageStar = currentStars + 4;
			_Save.Save();
		}
		
		// Compares UnlockedStage from before and after the star update to decide whether the
		// new-level button is offered.
		bool showNewLevelUnlocked = !(oldUnlockedStages == _Save.saveData.CurrentStages.UnlockedStage);
		
		if(GamePlace.Mode == GameMode.NORMAL)
		{
			endBattleText2.text = scoreSeconds.ToString("0.00")+" sec";
			
			float hs = _Save.saveData.CurrentStages.CurrentStageHighScore; 
			// A larger time counts as the better score: the record changes only when scoreSeconds
			// is above the stored value, for example 41.2 over a stored 38.0.
			if(hs >= scoreSeconds)
			{
				endBattleText3.text = "high score: " + hs.ToString("0.00")+" sec";
			}
			else
			{
				endBattleText3.text = "new high score";
				
				_Save.saveData.CurrentStages.CurrentStageHighScore = scoreSeconds;
				_Save.Save();
			}
			
			endBattleText1.renderer.enabled = false;
			endBattleText2.renderer.enabled = true;
			endBattleText3.renderer.enabled = true;
			
			endBattleMedalPlace.sprite = Resources.Load("MedalPlace2", typeof(Sprite)) as Sprite;
		}
		else
		{
			endBattleText1.renderer.enabled = true;
			endBattleText2.renderer.enabled = false;
			endBattleText3.renderer.enabled = false;
			
			endBattleMedalPlace.sprite = Resources.Load("MedalPlace1", typeof(Sprite)) as Sprite;
			
			if(GamePlace.Mode == GameMode.CHALLENGE)
			{
				endBattleText1.text = (starNum >= 1) ? "VICTORY!" : "DEFEAT";
			}
			else
			{ 
				// Training keeps the "0 s" text set when the page was enabled.
				endBattleText1.text = (GamePlace.Mode == GameMode.TUTORIAL) ? "TUTORIAL COMPLETE" : endBattleText1.text;
			}
		}
		
		// The loop runs starNum + 1 times and waits 0.35 s before each step; the step with i at 0
		// only waits. With 2 stars in Normal it waits, waits and shows bronze, then waits and
		// shows silver, 1.05 s in all.
		for (float i = 0; i <= starNum; i++)
		{
			yield return new WaitForSeconds (0.35f);
			
			if(GamePlace.Mode == GameMode.NORMAL)
			{
				if(i == 1)
				{
					bronzeSprite.enabled = true;
					bronzeSprite.GetComponent<Animation>().Play("getmedal");
					shiningBronze.GetComponent<ParticleSystem>().Play();
				}
				if(i == 2)
				{
					silverSprite.enabled = true;
					silverSprite.GetComponent<Animation>().Play("getmedal");
					shiningSilver.GetComponent<ParticleSystem>().Play();
				}
				if(i == 3)
				{
					goldSprite.enabled = true;
					goldSprite.GetComponent<Animation>().Play("getmedal2");
					shiningGold.GetComponent<ParticleSystem>().Play();
				}
			}
			else
			{
				// Outside Normal only the first step does anything: it shows the gold medal, and
				// in Challenge also the two sword animations.
				if(i == 1)
				{
					if(GamePlace.Mode == GameMode.CHALLENGE)
					{
						GameObject.Find("DialogSword").GetComponent<Renderer>().enabled = true;
						GameObject.Find("DialogSword").GetComponent<Animation>().Play("dialogSwordIn");
						
						
						GameObject.Find("DialogSword2").GetComponent<Renderer>().enabled = true;
						GameObject.Find("DialogSword2").GetComponent<Animation>().Play("dialogSwordIn2");
					}
					goldSprite.enabled = true;
					goldSprite.GetComponent<Animation>().Play("getmedal2");
					shiningGold.GetComponent<ParticleSystem>().Play();
				}
			}
		}
		// Upgrade Yourself is offered only when no new level was unlocked and something can be
		// bought or upgraded, so the two buttons never appear together. An unlocked level also
		// becomes the selected stage.
		if(GamePlace.Mode != GameMode.TUTORIAL)
		{
			if(!showNewLevelUnlocked && (WeaponTable.canYouBuyAnyStaveOrWeapon() || ClothesTable.canBuyNewClothe() || Evolution.IsSomethingUpgradable()))
			{
				upgradeYourself.GetComponent<Renderer>().enabled = true;
				upgradeYourself.GetComponent<CircleCollider2D>().enabled = true;
			
				upgradeYourself.GetComponent<Animator>().SetBool("in", true);
			}

			if(showNewLevelUnlocked)
			{
				newLevelUnlocked.GetComponent<Renderer>().enabled = true;
				newLevelUnlocked.GetComponent<CircleCollider2D>().enabled = true;
				
				newLevelUnlocked.GetComponent<Animator>().SetBool("in", true);
				
				_Save.saveData.CurrentStages.selectedStage	= _Save.saveData.CurrentStages.UnlockedStage;
			}
		}
		StartButton.collider2D.enabled	= true;
	}
	
	/// <summary>
	/// Slides the dialog out and fires the STAGE_LOADED tutorial event, then waits 0.5 s before
	/// starting the countdown. When tutorial is true, both the gem fill and the countdown are
	/// skipped.
	/// </summary>
	IEnumerator StartCountDown(bool tutorial)
	{
		DialogSlideOut();
		
		if(!tutorial)
		{
			gemFrame.FillGemFrame(null);
		}
		Stage.Tutorial(TutorialEvent.STAGE_LOADED,null);
		
		yield return new WaitForSeconds(0.5f);
		
		if(!tutorial)
		{
			CountDown countDown = GameObject.Find("Countdown").GetComponent<CountDown>();
			countDown.StartCountDown();
		}
	}
	
	/// <summary>
	/// Waits 0.2 s after the slide-out starts, then disables the shadow collider and unpauses, so
	/// play resumes only once the dialog is leaving.
	/// </summary>
	IEnumerator WaitAndEndPause()
	{
		DialogSlideOut();
		yield return new WaitForSeconds(0.2f);
		
		shadowBoxCollider.enabled = false;
		GamePlace.PauseOff();
	}
}
