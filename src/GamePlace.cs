/*
 * Sets up and runs the battle scene through shared static state. Start finds scene objects, picks
 * the stage music and schedules the opening; StartGame unpauses and starts the stage; Restart
 * resets the subsystems for a replay. Game time is wall-clock time since beginTime minus paused
 * spans, recomputed each Update into gameTime and read through getTime. The spell marker eases
 * toward target bounds and sweeps back and forth between them. Pixels and length convert at 100 to
 * 1.
 */
using UnityEngine;
using System.Collections;

public class GamePlace : BELNODORObject {

	/// <summary>
	/// Main stage track. The stage switch in Start leaves it unchanged for stage numbers outside 1
	/// to 10, hence the null checks around it.
	/// </summary>
	public static AudioSource music1 =null;
	/// <summary>
	/// Set only for stage 1, to the Game_Music_5 track.
	/// </summary>
	public static AudioSource music2;
	public static AudioSource startMusic;
	public static AudioSource celebrationMusic;

	private static ScoreBoard scoreBoard;
	private static GemFrame gemFrame;
	private static GemTable gemTable;

	/// <summary>
	/// Wall-clock start of the current game, reset by StartGame and Restart.
	/// </summary>
	private static System.DateTime beginTime;
	/// <summary>
	/// Game seconds recorded by EndGame; Restart sets it to -1.
	/// </summary>
	public static float endTime;


	/// <summary>
	/// Start of the current pause, read while pause is true.
	/// </summary>
	private static System.DateTime beginPause;
	/// <summary>
	/// Total length of finished pauses, subtracted from elapsed time.
	/// </summary>
	private static System.TimeSpan pauseAll;
	private static bool pause;
	
	private static GameObject spellMarker;
	private static float beginMarker;
	/// <summary>
	/// True while Update animates the marker; StartMarker resets the bounds only when it is false.
	/// </summary>
	private static bool moveMarker;

	public static GameObject enemies;
	public static GameObject friends;
	public static GameObject effects;

	public static int personNum;

	public static MonoBehaviour dummy;

	public static GameMode Mode;

	private void Start () {
		base.Start();

		Rect space=getScreenSpace();
		// The height is space.height*screenWidth/space.width, which keeps the screen's aspect
		// ratio; e.g. a 1920×1080 space with screenWidth 10 gives 5.625.
		setScreenSpace(0,space.height*screenWidth/space.width-1,screenWidth,space.height*screenWidth/space.width);

		GameObject.Find("TransferTop").GetComponent<TransferScreen>().StartUp();
		Effect.SetEffect();
		gemFrame=GameObject.Find("GemFrame").GetComponent<GemFrame>(); gemFrame.SetSize();
		scoreBoard=GameObject.Find("ScoreBoard").GetComponent<ScoreBoard>(); scoreBoard.SetSize();
		gemTable=GameObject.Find("GemTable").GetComponent<GemTable>(); gemTable.SetSize();
		spellMarker=GameObject.Find("SpellMarker"); spellMarker.GetComponent<Renderer>().enabled=false;
		moveMarker=false;
		enemies=GameObject.Find("Enemies");
		friends=GameObject.Find("Friends");
		effects=GameObject.Find("Effects");
		dummy=GameObject.Find("Dummy").GetComponent<MonoBehaviour>();

		// currentStage is zero-based, while the music switch and the starters below use stage
		// numbers from 1.
		Stage.SetStage(_Save.saveData.CurrentStages.currentStage);
		// The scene starts paused; StartGame clears the flag.
		pause=true;
		personNum=0;
		
		pauseAll=System.DateTime.Now-System.DateTime.Now;
		beginTime=System.DateTime.Now;
		pauseAll=new System.TimeSpan(0);

		Mode=GameMode.NORMAL;
		GameHistory.TaraOneGameAchivements();

		startMusic=GameObject.Find("Start_Music").GetComponent<AudioSource>();
		celebrationMusic=GameObject.Find("Celebration_Music").GetComponent<AudioSource>();
		
		switch(_Save.saveData.CurrentStages.currentStage+1) {
			case 1: 
				music1=GameObject.Find("Game_Music_1").GetComponent<AudioSource>();
				music2=GameObject.Find("Game_Music_5").GetComponent<AudioSource>();
				break;
			case 2: 
			case 4: 
				music1=GameObject.Find("Game_Music_2_4").GetComponent<AudioSource>();
				break;
			case 3:
			case 6: 
				music1=GameObject.Find("Game_Music_3_6").GetComponent<AudioSource>();
				break;
			case 5:
				music1=GameObject.Find("Game_Music_5").GetComponent<AudioSource>();
				break;
			case 7:
			case 8: 
				music1=GameObject.Find("Game_Music_7_8").GetComponent<AudioSource>();
				break;
			case 9:
			case 10: 
				music1=GameObject.Find("Game_Music_9_10").GetComponent<AudioSource>();
				break;
		}


		EnemyStarter.Set(_Save.saveData.CurrentStages.currentStage+1);
		Starter.Set(_Save.saveData.CurrentStages.currentStage+1);
		// Turns off sprite renderers, animators, animations and the first MonoBehaviour on the
		// Prefs templates and all their descendants; NewPrefabInstance turns them back on in each
		// copy.
		SetPerfabEnableWidthChildren(GameObject.Find("Prefs"),false);
		
		StartCoroutine(BeginCoroutine());

		GameObject.Find("MusicBarButton").GetComponent<ScrollBar>().setValue=new SetValue(_Save.saveData.setMusic);
		GameObject.Find("SoundBarButton").GetComponent<ScrollBar>().setValue=new SetValue(_Save.saveData.setSound);

		GameObject.Find("GemLockUpSprite").renderer.enabled=false;
		GameObject.Find("GemLockDownSprite").renderer.enabled=false;
	}

	/// <summary>
	/// Waits 1 s, starts the transfer screen and waits 0.5 s. It then opens the new-game dialog
	/// when the stage has no star yet, and fades in the start music.
	/// </summary>
	private static IEnumerator BeginCoroutine() {
		yield return new WaitForSeconds(1);
		TransferScreen.StartScene();
		yield return new WaitForSeconds(0.5f);
		if(_Save.saveData.CurrentStages.CurrentStageStar==0) {
			GameObject.Find("Dialog").GetComponent<Dialog>().newGame();
		}
		Audio.FadeIn(startMusic,0.5f,false);
	}		

	public static bool Pause   { get { return pause; } }
	

	/// <summary>
	/// PauseOff first releases the wizard, effects and stage from their paused state; the game is
	/// then paused again by the flag alone until StartGame runs.
	/// </summary>
	public void Restart() {
		GemLock.Restart();
		PauseOff();
		// A nonzero time means the track has been played, so only started tracks are stopped.
		if(music1!=null && music1.time!=0) music1.Stop();
		if(music2!=null && music2.time!=0) music2.Stop();
		pause=true;
		personNum=0;
		pauseAll=new System.TimeSpan(0);
		Stage.latestSecond=-1;
		Wizard.Restart();
		Water.Restart();
		KillAllChildren(enemies);
		KillAllChildren(friends);
		KillAllChildren(effects);
		Stage.Restart();
		spellMarker.GetComponent<Renderer>().enabled=false;
		moveMarker=false;
		Wolf.RestartGame();
		beginTime=System.DateTime.Now;
		endTime=-1;
		GameHistory.TaraOneGameAchivements();
		VikingGuardian.Restart();
		SoulShaman.Restart();
		Mud.Restart();
		PixelStars.Restart();
	}

	public static void KillAllChildren(GameObject obj) {
		// Walks children from last to first by index. Destroy takes effect at the end of the
		// frame, so childCount does not shrink during the loop.
		for(int i=obj.transform.childCount ; i>0 ; i--) {
			Destroy(obj.transform.GetChild(i-1).gameObject);
		}
	}

	public static void StartGame() {
		pause=false;
		beginTime=System.DateTime.Now;
		pauseAll=System.DateTime.Now-System.DateTime.Now;
		Stage.StartStage();
		// Spell buttons come in only after stage 1's star reaches TUTORIAL_DONE.
		if(_Save.saveData.CurrentStages.GetStageStar(1)>=StageInformation.TUTORIAL_DONE) SpellsButton.In(); else SpellsButton.Out();
		// Moves click handling from the dialog shadow to the play area.
		GameObject.Find("DialogShadow").GetComponent<BoxCollider2D>().collider2D.enabled=false;
		GameObject.Find("Gameplace").collider2D.enabled=true;

		// Tutorial and training modes play the start track from 0 at the saved music volume,
		// unless it is already playing.
		if(Mode==GameMode.TUTORIAL || Mode==GameMode.TRAINING) {
			if(startMusic.isPlaying==false) {
				startMusic.volume=_Save.saveData.Music;
				startMusic.time=0;
				startMusic.Play();
			}
		}

	}
	
	public static void PauseOn() {
		PauseOn(true);
	}

	/// <summary>
	/// Does nothing when already paused, so beginPause keeps the start of the first pause; with
	/// musicStop false the tracks keep playing.
	/// </summary>
	public static void PauseOn(bool musicStop) {
		if(pause==false) {
			pause=true;
			beginPause=System.DateTime.Now;
			Wizard.Pause(true);
			Effect.PauseEffects(true);
			Stage.Pause(true);
			if(musicStop) {
				if(music1!=null) music1.Pause();
				if(music2!=null) music2.Pause();
				if(startMusic!=null) startMusic.Pause();
			}
		}
	}

	/// <summary>
	/// Acts only when paused, so a second call does not add the time since beginPause twice. Adds
	/// that time to pauseAll. Any exception from these calls is swallowed.
	/// </summary>
	public static void PauseOff() {
		if(pause==false) return;
		pause=false;
		try {
			pauseAll+=System.DateTime.Now-beginPause;
			Wizard.Pause(false);
			Effect.PauseEffects(false);
			Stage.Pause(false);
			if(music1!=null && music1.time!=0 && music1.isPlaying==false) music1.Play();
			if(music2!=null && music2.time!=0 && music2.isPlaying==false) music2.Play();
			if(startMusic!=null && startMusic.time!=0 && startMusic.isPlaying==false) startMusic.Play();
		} catch {}
	}

	
	
	public static void EndGame() {
		
		// getTime returns the value cached at the last Update.
		endTime=(float)getTime().TotalSeconds;
		beginPause=System.DateTime.Now;
		GemFrame.Disable();
		GameHistory.TaraOneGameAchivements();
		
		// A static method cannot start its own coroutine, so scoreBoard hosts it; the ENDBATTLE
		// dialog slides in 1.8 s later.
		scoreBoard.StartCoroutine(EndGameCoroutine());
		GameObject.Find("GongSound").GetComponent<AudioSource>().Play();
		GameObject.Find("EndGameSound").GetComponent<AudioSource>().PlayDelayed(2);
		
		// Only tracks that have been played are faded out.
		if(music1!=null && music1.time!=0) Audio.FadeOut(music1,0.6f,true);
		if(music2!=null && music2.time!=0) Audio.FadeOut(music2,0.6f,true);
		if(startMusic!=null && startMusic.time!=0) Audio.FadeOut(startMusic,0.6f,true);
		
		Wizard.EndGame();
	}
	
	private static IEnumerator EndGameCoroutine() {
		yield return new WaitForSeconds(1.8f);
		Dialog.DialogSlideIn(Dialog.ENDBATTLE);
	}
	
	private static System.TimeSpan gameTime;
	/// <summary>
	/// Example: 100 s since beginTime, 20 s in pauseAll and the last 5 s paused give 75 s. While
	/// paused with beginPause older than beginTime, as before the first StartGame, the result is
	/// negative and clamps to 0.
	/// </summary>
	private void caluculateTime() {
		System.TimeSpan adjustedTime=System.DateTime.Now-beginTime;
		if(pause) {
			adjustedTime-=System.DateTime.Now-beginPause;
		}
		adjustedTime-=pauseAll;
		if(adjustedTime>new System.TimeSpan(0)) {
			gameTime=adjustedTime;
		}
		else gameTime=new System.TimeSpan(0);
	}
	public static System.TimeSpan getTime() {
		return gameTime;
	}

	/// <summary>
	/// Example: 2 pixel stars give a multiplier of 3.
	/// </summary>
	public static int timeMultiplier() {
		return PixelStars.Stars+1;
	}
	
	/// <summary>
	/// Opens the pause dialog only while the wizard has HP, and counts each such pause in the game
	/// history.
	/// </summary>
	private void OnMouseDown () {
		if(Wizard.ActualHP>0) {
			PauseOn();
			Dialog.DialogSlideIn(Dialog.PAUSE);
			_Save.saveData.CurrentGameHistory.paused++;
		}
	}


	/// <summary>
	/// Pauses when the application goes to the background mid-game; returning does not unpause.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus==true && pause==false) {
			PauseOn();
			Dialog.DialogSlideIn(Dialog.PAUSE);
		}
	}

	/// <summary>
	/// Example: 3.2 length units are 320 pixels, and PixelToLength(13) is 0.13.
	/// </summary>
	public static float LengthToPixel(float l) {
		return l*100;
	}

	public static float PixelToLength(float p) {
		return p/100;
	}

	private static float markerTargetFrom;
	private static float markerTargetTo;
	private static float markerFrom;
	private static float markerTo;

	/// <summary>
	/// Targets always update. Only the first call after a stop snaps the current bounds to them,
	/// shows the marker and restarts its sweep clock; later calls let Update ease toward the new
	/// targets.
	/// </summary>
	public static void StartMarker(float a,float b) {
		markerTargetFrom=a;
		markerTargetTo=b;
		if(moveMarker==false) {
			markerFrom=a;
			markerTo=b;
			spellMarker.GetComponent<Renderer>().enabled=true;
			moveMarker=true;
			beginMarker=(float)getTime().TotalMilliseconds;
		}
	}

	/// <summary>
	/// With now true the marker hides at once; otherwise MarkerCoroutine blinks it first.
	/// </summary>
	public static void StopMarker(bool now) {
		if(moveMarker==true) {
			moveMarker=false;
			if(now) {
				spellMarker.GetComponent<Renderer>().enabled=false;
			} else {
				scoreBoard.StartCoroutine(MarkerCoroutine());
			}
		}
	}

	/// <summary>
	/// Toggles visibility six times 0.12 s apart, an even count that ends shown. It then hides the
	/// marker after 0.5 s, unless StartMarker has begun moving it again.
	/// </summary>
	private static IEnumerator MarkerCoroutine() {
		for(int i=0 ; i<6 ; i++) {
			yield return new WaitForSeconds(0.12f);
			spellMarker.GetComponent<Renderer>().enabled=!spellMarker.GetComponent<Renderer>().enabled;
		}
		yield return new WaitForSeconds(0.5f);
		if(moveMarker==false) {
			spellMarker.GetComponent<Renderer>().enabled=false;
		}
	}

	private void Update() {
		if(moveMarker==true) {
			// Each frame closes 1/20 of the gap to the target; moving from 0 toward 1, the value
			// goes to 0.05, then 0.0975.
			markerFrom+=(markerTargetFrom-markerFrom)/20;
			markerTo+=(markerTargetTo-markerTo)/20;
			// The cosine period is 2π/0.0035 ≈ 1795 ms. pos sweeps between 0.5+2.9·markerFrom and
			// 0.5+2.9·markerTo.
			float x=((beginMarker-(float)getTime().TotalMilliseconds)*0.0035f);
			// f runs between 0 and 1 as the cosine swings.
			float	f=(Mathf.Cos(x)+1)/2;
			float	pos=0.5f+f*(2.9f*(markerTo-markerFrom))+2.9f*markerFrom;
			spellMarker.transform.localPosition=new Vector3(pos,spellMarker.transform.localPosition.y,spellMarker.transform.localPosition.z);
		}
		// Refreshes gameTime every frame, whether or not the marker moves.
		caluculateTime();
	}

	public static float MarkerPosition   { get { return spellMarker.transform.localPosition.x; } }

	/// <summary>
	/// Each component is tried separately, so a missing one throws on its own line without stopping
	/// the rest.
	/// </summary>
	public static void SetPerfabEnable(GameObject go,bool b) {
		try {go.GetComponent<SpriteRenderer>().enabled=b;} catch{}
		try {go.GetComponent<EasySprite_HSV>().enabled=b;} catch{}
		try {go.GetComponent<Animator>().enabled=b;} catch{}
		try {go.GetComponent<Animation>().enabled=b;} catch{}
		try {go.GetComponent<MonoBehaviour>().enabled=b;} catch{}
	}

	public static void SetPerfabEnableWidthChildren(GameObject go,bool b) {
		SetPerfabEnable(go,b);
		foreach(Transform t in go.transform) {
			SetPerfabEnableWidthChildren(t.gameObject,b);
		}
	}
	
	/// <summary>
	/// Copies of the disabled templates are enabled recursively; on failure the error is logged and
	/// null is returned.
	/// </summary>
	public static GameObject NewPrefabInstance(GameObject go) {
		GameObject g=null;
		try {
			g=Instantiate(go) as GameObject;
			SetPerfabEnableWidthChildren(g,true);
		} catch (System.Exception e) {
			Debug.Log("??? "+e);
		}
		return g;
	}
}
