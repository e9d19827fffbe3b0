/*
 * Runs a touch-screen main menu with four panels (main, race mode, level select, quit prompt), and
 * the flags mainSceen, raceMode, level and QuitMenu decide which one is visible. The Play and Back
 * methods set those flags. Update treats Escape as a back step and reshapes button rectangles from
 * live touches. OnGUI turns the flags into panel positions on every GUI pass. Choices reach the
 * race scene through PlayerPrefs: "Level" gates which levels are open, and "Knockout",
 * "KnockOutLevel" and "LevelSelected" are written before "Scene" loads.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	/// <summary>
	/// Both are passed unchanged to Application.OpenURL, by RateUs and MoreGames.
	/// </summary>
	public string rateURL;
	public string moreURL;

	/// <summary>
	/// Panel roots that OnGUI moves to the origin or to (10,10,10) according to the flags below.
	/// </summary>
	public GameObject mainmenugo;
	public GameObject racemodego;
	public GameObject levelsgo;
	public GameObject quitgo;

	/// <summary>
	/// Together with QuitMenu these flags pick the visible panel; while the quit prompt shows, all
	/// three are false.
	/// </summary>
	public bool level = false;
	public bool mainSceen = true;
	public bool raceMode = false;
	public bool soundBool = true;

	public GameObject bike;

	private bool isMenuAds = true;

	public GUIStyle play;
	public GUIStyle sound;
	public GUIStyle moreGames;
	public GUIStyle share;

	public GUIStyle knockout;
	public GUIStyle singleRace;
	public GUIStyle beatTime;
	public GUIStyle back;

	
	public GUIStyle level1;
	public GUIStyle level2;
	public GUIStyle level3;
	
	public Texture2D levelMenu;
	public Texture2D RaceMenu;
	public Texture2D OverMenu;

	public GUIStyle YesBtn;
	public GUIStyle NoBtn;

	public Texture2D loading;
	public Texture2D Top;
	public Texture2D Mid;
	public Texture2D Bottom;
	/// <summary>
	/// Set once a scene load is requested; OnGUI then covers the screen with the loading texture.
	/// </summary>
	private bool loadingBool;
	private bool QuitMenu = false;
	
	public Texture2D Title;
	
	private int levelNo;

	/// <summary>
	/// Button rectangles in GUI space (origin top-left, y down), built from fractions of Screen
	/// size; each has a rest shape and a slightly larger pressed shape chosen in Update.
	/// </summary>
	private Rect playBtn;
	private Rect MoreBtn;
	private Rect SoundBtn;
	private Rect shareBtn;
	
	private Rect SingleBtn;
	private Rect KnockoutBtn;
	private Rect TimeBeatBtn;
	
	private Rect Level1Btn;
	private Rect Level2Btn;
	private Rect Level3Btn;
	
	private Rect BackBtn;
	
	private Rect YesRec;
	private Rect NoRec;

	void Start () {
		AdsManager.ShowBanner();
		loadingBool = false;
		// A missing key reads as 0, so this makes "Level" at least 1 and keeps level 1 open.
		if(PlayerPrefs.GetInt("Level") <= 0)
		{
			PlayerPrefs.SetInt("Level",1);
		}
		Title =(Texture2D) Resources.Load("title");

		if(isMenuAds == true) { isMenuAds = false; }
	}

	void Awake()
	{

		// Forces the main panel at startup, whatever values the fields held before.
		level = false;
		mainSceen= true;
		raceMode = false;

		// A "SoundOff" value of 0, which is also what a missing key reads as, means sound on;
		// ToggleSound writes the same key.
		if(PlayerPrefs.GetInt("SoundOff") == 0)
		{
			soundBool = true;
			sound.normal.background = (Texture2D) Resources.Load("soundOn");
			bike.audio.Play();
		}
		else
		{
			soundBool = false;
			bike.audio.Pause();
			sound.normal.background = (Texture2D) Resources.Load("soundOff");
		}

		// Example on a 1000x600 screen: playBtn sits at x 0, y 300-30=270, and is 500 wide and 60
		// high, so it is centred on half the height.
		playBtn = new Rect(0,Screen.height*0.5f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
		MoreBtn = new Rect(-Screen.width*0.02f,Screen.height*0.6f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
		SoundBtn = new Rect(-Screen.width*0.04f,Screen.height*0.7f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
		shareBtn = new Rect(-Screen.width*0.06f,Screen.height*0.8f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
		
		// These are centred horizontally (0.5 minus half of the 0.3 width). Knockout sits at 0.68
		// and TimeBeat at 0.58 of the height, so TimeBeat is drawn above Knockout.
		SingleBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.48f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
		KnockoutBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.68f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
		TimeBeatBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.58f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
		
		// These squares are sized from the width only, so they stay square at any aspect ratio. On
		// 1000x600, Level1Btn is at x 160, y 210 and is 180x180, centred on (250, 300).
		Level1Btn = new Rect(Screen.width*0.25f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
		Level2Btn = new Rect(Screen.width*0.5f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
		Level3Btn = new Rect(Screen.width*0.75f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
		
		BackBtn = new Rect(Screen.width*0.055f,Screen.height*0.75f-Screen.height*0.08f,Screen.width*0.18f,Screen.height*0.07f);
		
		YesRec = new Rect(Screen.width*0.35f-Screen.width*0.05f,Screen.height*0.47f,Screen.width*0.1f,Screen.width*0.1f);
		NoRec =  new Rect(Screen.width*0.65f-Screen.width*0.05f,Screen.height*0.47f,Screen.width*0.1f,Screen.width*0.1f);

	}

	void Update () {

		// Escape on the main panel requests an interstitial and opens the quit prompt. Escape on
		// the prompt returns to main. The two checks below step back from the race and level
		// panels.
		if(Input.GetKeyDown(KeyCode.Escape)){

			if(mainSceen == true)
			{
				AdsManager.ShowAdmobInterstitial();
				QuitMenu = !QuitMenu;
				mainSceen = !mainSceen;
			}
			else if(level == false && raceMode == false)
			{
				QuitMenu = false;
				mainSceen = true;
			}
			
			// This test runs before the level test. From the level panel, raceMode only becomes
			// true after this test has already run, so one press steps back a single panel and
			// does not fall through to main.
			if(raceMode == true)
			{
				mainSceen = true;
				raceMode = false;
			}
			if(level == true)
			{
				level = false;
				raceMode = true;
			}
		}

		// The art is re-picked every frame from "Level". With Level 2, level 2 shows level_02 and
		// level 3 still shows level_lock.
		if(PlayerPrefs.GetInt("Level") <= 1)
		{
			level2.normal.background =(Texture2D) Resources.Load("level_lock");
		}
		else
		{
			level2.normal.background =(Texture2D) Resources.Load("level_02");
		}
		
		if(PlayerPrefs.GetInt("Level") <= 2)
		{
			level3.normal.background =(Texture2D) Resources.Load("level_lock");
		}
		else
		{
			level3.normal.background =(Texture2D) Resources.Load("level_03");
		}
		
		// Each touch that is still down reshapes every button: a rect containing it grows and all
		// the others reset. With several touches, the last one in Input.touches decides the final
		// shapes.
		foreach(Touch touch  in Input.touches)
		{
		if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled )
		{
			// Touch y counts up from the bottom of the screen; flipping it matches the GUI-space
			// rects.
			Vector2 touchPos = new Vector2(touch.position.x,Screen.height - touch.position.y);
			if(playBtn.Contains(touchPos))
			{
				// The grown rect still contains the finger on the next frame, so the button stays
				// enlarged while it is held. On 1000x600 the pressed play rect is at x -30, y 264
				// and is 550x72.
				playBtn = new Rect(-Screen.height*0.05f,Screen.height*0.5f-(Screen.height*0.06f),Screen.width*0.55f,Screen.height*0.12f);
			}
			else
			{
				playBtn = new Rect(0,Screen.height*0.5f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
			}
			
			// Each button lower in this column rests a further 2% of width to the left, which
			// slants the stack. Pressed versions move 2.5% further left, widen to 0.55 and keep
			// their vertical centre.
			if(MoreBtn.Contains(touchPos))
			{
				MoreBtn = new Rect(-Screen.width*0.045f,Screen.height*0.6f-(Screen.height*0.06f),Screen.width*0.55f,Screen.height*0.12f);
			}
			else
			{
				MoreBtn = new Rect(-Screen.width*0.02f,Screen.height*0.6f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
			}
			
			if(SoundBtn.Contains(touchPos))
			{
				SoundBtn = new Rect(-Screen.width*0.065f,Screen.height*0.7f-(Screen.height*0.06f),Screen.width*0.55f,Screen.height*0.12f);
			}
			else
			{
				SoundBtn = new Rect(-Screen.width*0.04f,Screen.height*0.7f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
			}
			
			if(shareBtn.Contains(touchPos))
			{
				shareBtn = new Rect(-Screen.width*0.085f,Screen.height*0.8f-(Screen.height*0.06f),Screen.width*0.55f,Screen.height*0.12f);
			}
			else
			{
				shareBtn = new Rect(-Screen.width*0.06f,Screen.height*0.8f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
			}
			
			if(SingleBtn.Contains(touchPos))
			{
				// The pressed mode buttons keep the same centre. For SingleBtn: x 0.34 plus half
				// of 0.32 gives 0.5, and y 0.3775 plus half of 0.055 gives 0.405, the same as at
				// rest.
				SingleBtn = new Rect(Screen.width*0.5f-Screen.width*0.16f,Screen.height*0.48f-Screen.height*0.1025f,Screen.width*0.32f,Screen.height*0.055f);
			}
			else
			{
				SingleBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.48f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
			}
			
			if(TimeBeatBtn.Contains(touchPos))
			{
				TimeBeatBtn = new Rect(Screen.width*0.5f-Screen.width*0.16f,Screen.height*0.58f-Screen.height*0.1025f,Screen.width*0.32f,Screen.height*0.055f);
			}
			else
			{
				TimeBeatBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.58f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
			}
			
			if(KnockoutBtn.Contains(touchPos))
			{
				KnockoutBtn = new Rect(Screen.width*0.5f-Screen.width*0.16f,Screen.height*0.68f-Screen.height*0.1025f,Screen.width*0.32f,Screen.height*0.055f);
			}
			else
			{
				KnockoutBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.68f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
			}
			
			if(Level1Btn.Contains(touchPos))
			{
				// A pressed level button grows from 0.18 to 0.2 of the width around the same
				// centre.
				Level1Btn = new Rect(Screen.width*0.25f-Screen.width*0.1f,Screen.height*0.5f-Screen.width*0.1f,Screen.width*0.2f,Screen.width*0.2f);
			}
			else
			{
				Level1Btn = new Rect(Screen.width*0.25f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
			}
			
			if(Level2Btn.Contains(touchPos))
			{
				Level2Btn = new Rect(Screen.width*0.5f-Screen.width*0.1f,Screen.height*0.5f-Screen.width*0.1f,Screen.width*0.2f,Screen.width*0.2f);
			}
			else
			{
				Level2Btn = new Rect(Screen.width*0.5f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
			}
			
			if(Level3Btn.Contains(touchPos))
			{
				Level3Btn = new Rect(Screen.width*0.75f-Screen.width*0.1f,Screen.height*0.5f-Screen.width*0.1f,Screen.width*0.2f,Screen.width*0.2f);
			}
			else
			{
				Level3Btn = new Rect(Screen.width*0.75f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
			}
			
			if(BackBtn.Contains(touchPos))
			{
				BackBtn = new Rect(Screen.width*0.0525f,Screen.height*0.75f-Screen.height*0.0775f,Screen.width*0.185f,Screen.height*0.075f);
			}
			else
			{
				BackBtn = new Rect(Screen.width*0.055f,Screen.height*0.75f-Screen.height*0.08f,Screen.width*0.18f,Screen.height*0.07f);
			}
			
			if(YesRec.Contains(touchPos))
			{
				// The Yes and No squares grow from 0.1 to 0.11 of the width. They also move left
				// and up by half of the growth, so their centres stay put.
				YesRec = new Rect(Screen.width*0.35f-Screen.width*0.055f,Screen.height*0.465f,Screen.width*0.11f,Screen.width*0.11f);
			}
			else
			{
				YesRec = new Rect(Screen.width*0.35f-Screen.width*0.05f,Screen.height*0.47f,Screen.width*0.1f,Screen.width*0.1f);
			}
			
			if(NoRec.Contains(touchPos))
			{
				NoRec = new Rect(Screen.width*0.65f-Screen.width*0.055f,Screen.height*0.465f,Screen.width*0.11f,Screen.width*0.11f);
			}
			else
			{
				NoRec = new Rect(Screen.width*0.65f-Screen.width*0.05f,Screen.height*0.47f,Screen.width*0.1f,Screen.width*0.1f);
			}

		}
		else
		{
			// When a touch ends or is cancelled, every rect returns to the rest layout set in
			// Awake.
			playBtn = new Rect(0,Screen.height*0.5f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
			MoreBtn = new Rect(-Screen.width*0.02f,Screen.height*0.6f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
			SoundBtn = new Rect(-Screen.width*0.04f,Screen.height*0.7f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
			shareBtn = new Rect(-Screen.width*0.06f,Screen.height*0.8f-(Screen.height*0.05f),Screen.width*0.5f,Screen.height*0.1f);
			
			SingleBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.48f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
			TimeBeatBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.58f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
			KnockoutBtn = new Rect(Screen.width*0.5f-Screen.width*0.15f,Screen.height*0.68f-Screen.height*0.1f,Screen.width*0.3f,Screen.height*0.05f);
			
			Level1Btn = new Rect(Screen.width*0.25f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
			Level2Btn = new Rect(Screen.width*0.5f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
			Level3Btn = new Rect(Screen.width*0.75f-Screen.width*0.09f,Screen.height*0.5f-Screen.width*0.09f,Screen.width*0.18f,Screen.width*0.18f);
			
			BackBtn = new Rect(Screen.width*0.055f,Screen.height*0.75f-Screen.height*0.08f,Screen.width*0.18f,Screen.height*0.07f);
			
			YesRec = new Rect(Screen.width*0.35f-Screen.width*0.05f,Screen.height*0.47f,Screen.width*0.1f,Screen.width*0.1f);
			NoRec =  new Rect(Screen.width*0.65f-Screen.width*0.05f,Screen.height*0.47f,Screen.width*0.1f,Screen.width*0.1f);
		}
		

		}
	}
	
	/// <summary>
	/// Moves from the main panel to the race-mode panel.
	/// </summary>
	void PlayGame()
	{
		level = false;
		mainSceen = false;
		raceMode = true;
	}
	
	void RateUs()
	{
		Application.OpenURL(rateURL);
	}
	
	void MoreGames()
	{
		Application.OpenURL(moreURL);
	}
	void BackFromRaceMenu()
	{
		mainSceen = true;
		raceMode = false;
	}

	/// <summary>
	/// Writes Knockout 1, starts at KnockOutLevel 1 with LevelSelected 0, then loads the scene.
	/// </summary>
	void PlayKnockout()
	{
		AdsManager.ShowAdmobInterstitial();
		PlayerPrefs.SetInt("KnockOutLevel",1);
		PlayerPrefs.SetInt("LevelSelected",0);
		PlayerPrefs.SetInt("Knockout",1);
		Application.LoadLevel("Scene");
		loadingBool = true;
	}

	/// <summary>
	/// Writes only Knockout 2; KnockOutLevel and LevelSelected keep whatever values were last
	/// saved.
	/// </summary>
	void PlayTimebeat()
	{
		AdsManager.ShowAdmobInterstitial();
		PlayerPrefs.SetInt("Knockout",2);
		Application.LoadLevel("Scene");
		loadingBool = true;
	}

	/// <summary>
	/// Loads nothing yet. It writes Knockout 0, clears KnockOutLevel and opens the level panel,
	/// where PlayLevel1 to PlayLevel3 finish the choice.
	/// </summary>
	void PlaySingrace()
	{
		level = true;
		mainSceen = false;
		raceMode = false;
		PlayerPrefs.SetInt("KnockOutLevel",0);
		PlayerPrefs.SetInt("Knockout",0);
	}
	
	void PlayLevel1()
	{
		AdsManager.ShowAdmobInterstitial();
		levelNo = 1;
		PlayerPrefs.SetInt("LevelSelected",levelNo);
		Application.LoadLevel("Scene");
		loadingBool = true;
	}
	
	/// <summary>
	/// The interstitial is requested even while level 2 is locked. The scene loads only when
	/// "Level" is above 1; otherwise the menu stays as it is.
	/// </summary>
	void PlayLevel2()
	{
		AdsManager.ShowAdmobInterstitial();
		levelNo = 2;
		if(PlayerPrefs.GetInt("Level") > 1)
		{
			PlayerPrefs.SetInt("LevelSelected",levelNo);
			Application.LoadLevel("Scene");
			loadingBool = true;
		}
	}
	
	void PlayLevel3()
	{
		AdsManager.ShowAdmobInterstitial();
		levelNo = 3;
		if(PlayerPrefs.GetInt("Level") > 2)
		{
			PlayerPrefs.SetInt("LevelSelected",levelNo);
			Application.LoadLevel("Scene");
			loadingBool = true;
		}
	}
	
	/// <summary>
	/// Returns to the race panel; mainSceen is left false.
	/// </summary>
	void BackFromLevelsMenu()
	{
		level = false;
		raceMode = true;
	}
	
	/// <summary>
	/// Panels are shown by moving them, not by activating them. Because this runs on every GUI
	/// event, the positions can be set several times per frame.
	/// </summary>
	void OnGUI()
	{
		
		// Drawn on top of the GUI whenever a load has been requested.
		if(loadingBool == true)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loading);
		}
		
		if(mainSceen == true)
		{
			mainmenugo.transform.position = Vector3.zero;
		}
		else
		{
			mainmenugo.transform.position = new Vector3(10f,10f,10f);
		}
		
		if(raceMode == true)
		{
			racemodego.transform.position = Vector3.zero;
		}
		else
		{
			racemodego.transform.position = new Vector3(10f,10f,10f);
		}
		
		if(level == true)
		{
			levelsgo.transform.position = Vector3.zero;
		}
		else
		{
			levelsgo.transform.position = new Vector3(10f,10f,10f);
		}
		
		if(QuitMenu == true)
		{
			quitgo.transform.position = Vector3.zero;
		}
		else
		{
			quitgo.transform.position = new Vector3(10f,10f,10f);
		}

	}
	
	void QuitYes()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Has the same effect as pressing Escape while the prompt is open: close it and show main.
	/// </summary>
	void QuitNo()
	{
		QuitMenu = false;
		mainSceen = true;
	}

	/// <summary>
	/// The sound button: flips soundBool and writes "SoundOff" (1 off, 0 on), as Awake reads it.
	/// </summary>
	void ToggleSound()
	{
		soundBool = !soundBool;
		if(soundBool)
		{
			PlayerPrefs.SetInt("SoundOff",0);
			sound.normal.background = (Texture2D) Resources.Load("soundOn");
			bike.audio.Play();
		}
		else
		{
			PlayerPrefs.SetInt("SoundOff",1);
			bike.audio.Pause();
			sound.normal.background = (Texture2D) Resources.Load("soundOff");
		}
	}


}
