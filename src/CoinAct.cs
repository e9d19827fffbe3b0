/*
 * Runs the race HUD and the result screens for the player bike, led by the string race_mode, which
 * holds Idle, Pause, LevelComplete or GameOver. Start reads the PlayerPrefs keys Knockout,
 * LevelSelected and KnockOutLevel, loads textures and lays out rectangles as fractions of the
 * screen size. Each frame, Update sets the boost gauge texture, handles sound and the Escape pause
 * toggle, and moves race_mode to a result once the Common component on this object reports a
 * finished lap. OnGUI then draws the screen for whatever mode is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CoinAct : MonoBehaviour {

	/// <summary>
	/// Moved to the origin in Pause mode and to (10,10,10) in every other mode that OnGUI draws.
	/// </summary>
	public Transform pausego;
	private Texture2D pauseDialogue;
	private Texture2D completeDialogue;
	private Texture2D overDialogue;

	private GUIStyle labels = new GUIStyle();
	private GUIStyle pauseStyle = new GUIStyle();
	private GUIStyle resumeStyle = new GUIStyle();
	private GUIStyle newGameStyle = new GUIStyle();
	private GUIStyle nextStyle = new GUIStyle();
	private GUIStyle menuStyle = new GUIStyle();
	/// <summary>
	/// Has no background, so the pause button draws nothing of its own and only its click area over
	/// the HUD texture counts.
	/// </summary>
	private GUIStyle dumyStyle = new GUIStyle();

	/// <summary>
	/// Computed once in Start from the screen size at that moment, and not recomputed afterwards.
	/// </summary>
	private Rect dpGrp,timePos,positionPos,pausePos,grpRect,pauseDialoguePos,resumePos,menuPos,newGamePos;

	/// <summary>
	/// pauseBoolean lets one interstitial show per pause; both resume paths set it back to true.
	/// </summary>
	private bool levelComplete = true,pauseBoolean = true;
	private float w,h;
	private AudioClip click;
	/// <summary>
	/// level and klevel are overwritten in Start from PlayerPrefs, so these initial values are
	/// never used.
	/// </summary>
	private int timeLeft,pausedTimeLeft,level=1,klevel = 1;
	public int totalOpp;
	public GUIStyle BoosterStyle = new GUIStyle();
	public Rect BoosterRect;

	public GUIStyle LeanUpStyle = new GUIStyle();
	public Rect LeanUpRect;

	public GUIStyle LeanDownStyle = new GUIStyle();
	public Rect LeanDownRect;

	public string race_mode = "Idle";
	/// <summary>
	/// Shared by LevelComplete and GameOver, so only the first result screen of a scene load shows
	/// an interstitial.
	/// </summary>
	private bool isDeathAds = true;
	private static Dictionary<string,int> cc;
	

	// Use this for initialization
	void Start () {
		race_mode = "Idle";
		Time.timeScale = 1;
		// Resets the lap count so the finish checks in Update start from zero laps.
		gameObject.GetComponent<Common> ().lap = 0;
		w = Screen.width;
		h = Screen.height;

		labels.normal.textColor = new Color (200f / 255f, 230f / 255f, 255f / 255f, 1f);
		// On a 1920x1080 screen this is 1080 / 24 = 45.
		labels.fontSize = GetFontSize (24);
		labels.fontStyle = FontStyle.Bold;

		pauseDialogue = Resources.Load<Texture2D> ("pause-dialogue");
		completeDialogue = Resources.Load<Texture2D> ("level-complete");
		overDialogue = Resources.Load<Texture2D> ("over-dialogue");

		// A Knockout value of 2 uses the best-time HUD texture, and any other value uses the
		// position texture.
		if(PlayerPrefs.GetInt("Knockout")!=2)
		{
			pauseStyle.normal.background = Resources.Load<Texture2D> ("position_with_pause");
			pauseStyle.hover.background = Resources.Load<Texture2D> ("position_with_pause");
			pauseStyle.active.background = Resources.Load<Texture2D> ("position_with_pause");
		}
		else
		{
			pauseStyle.normal.background = Resources.Load<Texture2D> ("best_time_with_pause");
			pauseStyle.hover.background = Resources.Load<Texture2D> ("best_time_with_pause");
			pauseStyle.active.background = Resources.Load<Texture2D> ("best_time_with_pause");
		}

		resumeStyle.normal.background = Resources.Load<Texture2D> ("resume-off");
		resumeStyle.hover.background = Resources.Load<Texture2D> ("resume-on");
		resumeStyle.active.background = Resources.Load<Texture2D> ("resume-on");

		menuStyle.normal.background = Resources.Load<Texture2D> ("menu-off");
		menuStyle.hover.background = Resources.Load<Texture2D> ("menu-on");
		menuStyle.active.background = Resources.Load<Texture2D> ("menu-on");

		newGameStyle.normal.background = Resources.Load<Texture2D> ("newgame-off");
		newGameStyle.hover.background = Resources.Load<Texture2D> ("newgame-on");
		newGameStyle.active.background = Resources.Load<Texture2D> ("newgame-on");

		nextStyle.normal.background = Resources.Load<Texture2D> ("next");
		nextStyle.hover.background = Resources.Load<Texture2D> ("next-hover");
		nextStyle.active.background = Resources.Load<Texture2D> ("next-hover");
	
		// The height is also taken from the screen width, so this group is square.
		dpGrp = new Rect(w * .02f, h * .02f, w * .5f, w * .5f);
		timePos = new Rect (0, dpGrp.height * .12f, dpGrp.width * .4f, dpGrp.width * .1f);
		positionPos = new Rect(Screen.width * .25f + dpGrp.width * .08f, dpGrp.height * .2f, dpGrp.width * .1f, dpGrp.width * .1f);
		pausePos = new Rect (0, h * .035f, w * .42f, w * .14f);
		grpRect = new Rect (0, 0, w, h);
		pauseDialoguePos = new Rect (Screen.width * .15f, .15f * Screen.height, Screen.width * .7f, Screen.height * .7f);
		resumePos = new Rect (grpRect.width * .45f, grpRect.height * .48f, grpRect.width * .12f, grpRect.width * .12f);
		menuPos = new Rect (grpRect.width * .6f, grpRect.height * .48f, grpRect.width * .12f, grpRect.width * .12f);
		newGamePos = new Rect (grpRect.width * 0.30f, grpRect.height * .48f, grpRect.width * .12f, grpRect.width * .12f);

		// The booster button is sized from the screen height and the lean buttons from the width,
		// all anchored near the bottom-right corner.
		BoosterRect = new Rect (Screen.width * 0.835f, (Screen.height - (Screen.height * 0.22f)), Screen.height * 0.1f, Screen.height * 0.2f);															
		LeanUpRect = new Rect (Screen.width * 0.8f, (Screen.height -(Screen.width * 0.33f)), Screen.width * 0.135f, Screen.width * 0.135f);
		LeanDownRect = new Rect (Screen.width * 0.8f, (Screen.height -(Screen.width * 0.48f)), Screen.width * 0.135f, Screen.width * 0.135f);

		// GetInt returns 0 for a key that was never saved, so on a first run level and klevel are
		// 0.
		level = PlayerPrefs.GetInt ("LevelSelected");
		klevel = PlayerPrefs.GetInt ("KnockOutLevel");

		// totalOpp is the denominator by the position, and sets which bikes ride. Common ranks against three
		// bikes whatever this value is. A Knockout value outside 0 and 1, or a klevel outside 1 to
		// 3, leaves it at 0.
		if (PlayerPrefs.GetInt ("Knockout") == 0) 
		{
				totalOpp = 2;
		
		}
		else if(PlayerPrefs.GetInt("Knockout")==1)
            {
			
			if (klevel == 1) {
					totalOpp = 4;
			}
			if (klevel == 2) {
					totalOpp = 3;
					
				}
			if (klevel == 3) {
					totalOpp =2;
					
				}
            }
		if (PlayerPrefs.GetInt ("SoundOff") == 0) {
			audio.Play ();
			// The click clip is loaded only when sound is on; Update reloads it every frame under
			// the same condition.
			click = (AudioClip)Resources.Load ("click");
		} else {
			audio.Pause();
		}
	}
	
	void OnGUI () {
		// An unrecognised mode is reset to Idle by the default case.
		switch (race_mode) {
		case "Idle":pausego.position = new Vector3(10,10,10);
			GUI.BeginGroup (new Rect(0,0,Screen.width,Screen.height));
			GUI.DrawTexture (pausePos, pauseStyle.normal.background);
			if (GUI.Button (new Rect (w * .035f, h * .035f, w * .14f, w * .14f),string.Empty, dumyStyle)) {
				audio.PlayOneShot (click);
				// Keeps the time left at the moment of pausing.
				pausedTimeLeft = timeLeft;
				// With timeScale at 0, time-driven movement stops, but Update still runs, so
				// Escape can still resume.
				Time.timeScale = 0;
				race_mode = "Pause";
			}

			if (GUI.Button (BoosterRect, string.Empty, BoosterStyle))
			{
			}
			
			if (GUI.Button (LeanUpRect, string.Empty, LeanUpStyle))
			{
			}

			if (GUI.Button (LeanDownRect, string.Empty, LeanDownStyle))
			{
			}

			if (PlayerPrefs.GetInt ("Knockout") != 2) {
			    // Shows the distance still to go, MotorControl.distance minus the player's z, cut
			    // down to a whole number.
			    GUI.Label (positionPos, string.Empty + gameObject.GetComponent<Common> ().position + " / " + totalOpp, labels);
				GUI.Label (new Rect (Screen.width * .25f + dpGrp.width * .12f, dpGrp.height * 0.12f, dpGrp.width * .1f, dpGrp.width * .1f), string.Empty + ((int)(gameObject.GetComponent<MotorControl>().distance - transform.position.z)),labels);
			}
			else 
			{
				// For a localTime of 125.37 this gives 2, 5 and (int)(1253.7 % 10) = 3, shown as
				// "02:05:3".
				float Minutes = Mathf.FloorToInt(ObjectController.localTime/ 60F);
				float seconds = Mathf.FloorToInt(ObjectController.localTime % 60F);
				float fraction = (int)(ObjectController.localTime * 10 % 10 );
				
				string curr_time = Minutes.ToString("00") + ":" + seconds.ToString("00")+":"+fraction.ToString("0");
				
				GUI.Label (new Rect (Screen.width * .165f + dpGrp.width * .18f, dpGrp.height * 0.23f, dpGrp.width * 0.1f, dpGrp.width * 0.1f), curr_time,labels);
				
				// The best time uses the same minutes, seconds and tenths format as the current
				// time.
				Minutes = Mathf.FloorToInt(gameObject.GetComponent<MotorControl>().bestTime/ 60F);
				seconds = Mathf.FloorToInt(gameObject.GetComponent<MotorControl>().bestTime % 60F);
				fraction = (int)(gameObject.GetComponent<MotorControl>().bestTime * 10 % 10 );
				
				string score_time = Minutes.ToString("00") + ":" + seconds.ToString("00")+":"+fraction.ToString("0");
				
				GUI.Label (new Rect (Screen.width * .185f + dpGrp.width * .18f, dpGrp.height * .15f, dpGrp.width * .1f, dpGrp.width * .1f), score_time, labels);
				
				string Distance = ((int)(gameObject.GetComponent<MotorControl>().distance - transform.position.z)+" m");
				
				GUI.Label (new Rect (Screen.width * .205f + dpGrp.width * .18f, dpGrp.height * .07f, dpGrp.width * .1f, dpGrp.width * .1f),Distance,labels);
			}
			GUI.EndGroup();
			break;
		// Pause draws no controls here; the ad is requested once per pause because pauseBoolean
		// stays false until resume.
		case "Pause":pausego.position = Vector3.zero;
			if (pauseBoolean) {
				loadDisplayAd(); 
				pauseBoolean=false;
			}

			break;
		case "LevelComplete":pausego.position = new Vector3(10,10,10);
			if (isDeathAds)
			{
				isDeathAds = false;
				loadDisplayAd();
			}
			GUI.BeginGroup (grpRect);
			GUI.DrawTexture (pauseDialoguePos, completeDialogue);
			if(PlayerPrefs.GetInt("Knockout")==1)
			{
				// Knockout levels 1 and 2 get a Next button, and level 3 shows the final win text
				// instead.
				if(klevel<=2)
				{
						if (GUI.Button (resumePos, string.Empty, nextStyle)) 
						{				
								audio.PlayOneShot (click);
								Application.LoadLevel (Application.loadedLevel);
								// Start reads KnockOutLevel when the scene reloads, so this makes
								// the reload run the next knockout level.
								PlayerPrefs.SetInt ("KnockOutLevel", klevel + 1);	
							}
				}
				else
				{
					// These changes to the shared labels style stay in place for every later label
					// drawn in this scene.
					labels.font = (Font)Resources.Load("AMERICAN PURPOSE CASUAL 01");
					labels.normal.textColor =Color.white;
					labels.fontSize = GetFontSize (10);
					GUI.Label(new Rect(grpRect.width * 0.215f, grpRect.height * .35f, grpRect.width * .1f, grpRect.width * .1f), "Congratulations! You Win", labels);
				}
			}
			else if(PlayerPrefs.GetInt("Knockout")==0)
			{

				// Levels 1 and 2 get a Next button that writes LevelSelected + 1 for the reload;
				// higher levels get no Next button.
				if(level<=2)
				{
					if (GUI.Button (resumePos, string.Empty, nextStyle)) {
						
						audio.PlayOneShot (click);
						Application.LoadLevel (Application.loadedLevel);
						PlayerPrefs.SetInt ("LevelSelected", level + 1);
					}
				}
			}
		
					
			
			

			if (GUI.Button (menuPos, string.Empty, menuStyle)) {
				
				audio.PlayOneShot (click);
				//Go back to main menu
				Application.LoadLevel ("MainMenu");
			}
			// Replaces the newgame-off texture for the rest of the scene, so a GameOver screen
			// drawn later shows it too.
			newGameStyle.normal.background = Resources.Load<Texture2D> ("replay_btn");
			if (GUI.Button (newGamePos, string.Empty, newGameStyle)) {
				
				audio.PlayOneShot (click);
				//Retry game
				Application.LoadLevel (Application.loadedLevel);
			}
			GUI.EndGroup ();
			break;
		case "GameOver":pausego.position = new Vector3(10,10,10);
			// Set on every frame that this screen is drawn; Common copies brake into all four
			// bikes' start flags.
			gameObject.GetComponent<Common>().brake=true;
			GUI.BeginGroup(grpRect);
			GUI.DrawTexture (pauseDialoguePos, overDialogue); 
			if(isDeathAds)
            {
				isDeathAds = false;
				AdsManager.ShowAdmobInterstitial();
			}
			// For Knockout 2 it shows completed segments, distance and best time; for any other
			// value it shows position and distance.
			if (PlayerPrefs.GetInt ("Knockout") != 2) {
			labels.font=(Font)Resources.Load("MyriadPro-Semibold");
			labels.normal.textColor= Color.white;
			labels.fontSize = GetFontSize(15);
			GUI.Label(new Rect(Screen.width * 0.215f,grpRect.height * .38f, grpRect.width*.2f, grpRect.width*.2f),"Position : "+gameObject.GetComponent<Common>().position,labels);
			labels.font=(Font)Resources.Load("MyriadPro-Semibold");
			labels.normal.textColor= Color.white;
			labels.fontSize = GetFontSize(25);
			// Distance covered is the player's z plus a fixed offset, truncated to whole metres.
			GUI.Label(new Rect(Screen.width * 0.215f,(Screen.height * 0.33f), Screen.width*.2f, Screen.width*.2f),"Distance Covered : "+(int)(transform.position.z + 534.8726)+" m",labels);
			}
			else {
					labels.font=(Font)Resources.Load("MyriadPro-Semibold");
				labels.normal.textColor= Color.white;
				labels.fontSize = GetFontSize(15);
				GUI.Label(new Rect(Screen.width * 0.215f,grpRect.height * .38f, grpRect.width*.2f, grpRect.width*.2f),"Completed Segment : "+gameObject.GetComponent<Common>().lap,labels);
				labels.font=(Font)Resources.Load("MyriadPro-Semibold");
				labels.normal.textColor= Color.white;
				labels.fontSize = GetFontSize(25);
				GUI.Label(new Rect(Screen.width * 0.215f,(Screen.height * 0.33f), grpRect.width*.2f, grpRect.width*.2f),"Distance Covered : "+(int)(transform.position.z + 534.8726)+" m",labels);
					// Formatted the same way as the best time in the Idle HUD.
					float Minutes = Mathf.FloorToInt(gameObject.GetComponent<MotorControl>().bestTime/ 60F);
					float seconds = Mathf.FloorToInt(gameObject.GetComponent<MotorControl>().bestTime % 60F);
					float fraction = (int)(gameObject.GetComponent<MotorControl>().bestTime * 10 % 10 );
					
					string score_time = Minutes.ToString("00") + ":" + seconds.ToString("00")+":"+fraction.ToString("0");
				labels.font=(Font)Resources.Load("MyriadPro-Semibold");
				labels.normal.textColor= Color.white;
				labels.fontSize = GetFontSize(15);
				GUI.Label(new Rect(Screen.width * 0.215f,(Screen.height * 0.29f), grpRect.width*.2f, grpRect.width*.2f),"Best Time : "+score_time,labels);
			}
		if (GUI.Button (menuPos, string.Empty, menuStyle)) {
			audio.PlayOneShot (click);
			//Go back to main menu
			Application.LoadLevel ("MainMenu");
		}
			
		if (GUI.Button (newGamePos, string.Empty, newGameStyle)) {

			audio.PlayOneShot (click);
			//Retry game
			Application.LoadLevel (Application.loadedLevel);
		}
			GUI.EndGroup ();
			break;
		default: race_mode = "Idle";
			break;
		}
		

	}

	/// <summary>
	/// Undoes the pause the same way the Escape key does in Update, plus a click sound.
	/// </summary>
	void ResumeGame () {
		audio.PlayOneShot (click);
		race_mode = "Idle";
		Time.timeScale = 1;
		pauseBoolean = true;
	}

	void RetryGame () {
		audio.PlayOneShot (click);
		Application.LoadLevel (Application.loadedLevel);
		// timeScale is global and carries over scene loads; Start of the reloaded scene sets it to
		// 1 as well.
		Time.timeScale = 1;
	}
	
	void GotoMainMenu () {
		audio.PlayOneShot (click);
		Application.LoadLevel ("MainMenu");
		Time.timeScale = 1;
	}
	
	void Update () {

		// The C key jumps straight to the GameOver screen from any mode.
		if(Input.GetKeyDown(KeyCode.C))
		{
			race_mode = "GameOver";
		}

		// Later checks overwrite earlier ones, so the highest threshold passed wins: at 50, the
		// checks past 10, 22, 34 and 46 leave boostTank_4.
		float powershift = MotorControl.powerShift;
		if (powershift  > 10) {
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_7");
		} else {
			// At 10 or below the tank shows empty, and no later check matches.
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_empty");
		}
		if (powershift >  22) {
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_6");
        }

		if (powershift >  34) {
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_5");
		}
		
		if (powershift >  46) {
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_4");
		}

		if (powershift > 58) {
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_3");
		}
		
		if (powershift  > 70) {
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_2");
		}
		
		if (powershift  > 82) {
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_1");
		}

		if (powershift  > 94) {
			BoosterStyle.normal.background = (Texture2D)Resources.Load("boostTank_0");
		}

		// This runs every frame, so the clip is started only when it is not playing already.
		if (PlayerPrefs.GetInt ("SoundOff") == 0) {
			if (!audio.isPlaying) {
				audio.Play ();
			}
			click = (AudioClip)Resources.Load ("click");
		} else {
			audio.Pause();
		}
		// Escape only toggles between Idle and Pause and is ignored on the result screens.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (race_mode == "Idle") {
				Time.timeScale = 0;
				race_mode = "Pause";
			} else {
				if (race_mode.Equals ("Pause")) {
					race_mode = "Idle";
					Time.timeScale = 1;
					pauseBoolean = true;
				}
			}

		}
		if (PlayerPrefs.GetInt ("Knockout") == 1)
        {
			// This runs every frame while lap is at least 1, but Common stops reranking once the
			// mode leaves Idle, so the result stays fixed.
			if (gameObject.GetComponent<Common>().lap >= 1)
            {
				gameObject.GetComponent<Common>().brake = true;
				// Knockout level 1 passes in the top three, level 2 in the top two, and level 3
				// only in first place.
				if (klevel == 1) {
					if (gameObject.GetComponent<Common>().position <= 3) {
						race_mode = "LevelComplete";
					} else {
						race_mode = "GameOver";		
					}
				}
				if (klevel == 2) {
					if (gameObject.GetComponent<Common>().position <= 2) {
						race_mode = "LevelComplete";
						
					} else {
						race_mode = "GameOver";		
					}
				}
				if (klevel == 3) {
					if (gameObject.GetComponent<Common>().position == 1) {
						race_mode = "LevelComplete";
					} else {
						race_mode = "GameOver";		
					}
				}
			
		    }
	    }
		else if (PlayerPrefs.GetInt ("Knockout") == 0) {

			if (gameObject.GetComponent<Common>().lap >= 1)
		   {
			// Outside knockout mode, only first place completes the level.
			if(gameObject.GetComponent<Common>().position==1)
				{
					race_mode="LevelComplete";
					int nlevel=PlayerPrefs.GetInt("Level");
					// The unlocked Level value only ever rises, so replaying an earlier level
					// never lowers it.
					if(nlevel<(level+1))
					{
						PlayerPrefs.SetInt("Level",level+1);
					}
				}
			else
				{
					race_mode="GameOver";
				}
			gameObject.GetComponent<Common>().brake=true;
		}
		// Checked after the player's own lap check, so if an opponent has also finished a lap,
		// GameOver overrides LevelComplete in the same frame.
		if(gameObject.GetComponent<Common>().OppLap>=1)
			{
				gameObject.GetComponent<Common>().brake=true;
				race_mode="GameOver";
				// game over
			}
		}
	}

	int GetFontSize(int Ratio) {
		// Integer division sets the size from the shorter screen side: 1080 / 15 = 72.
		return Mathf.Min(Screen.width, Screen.height) / Ratio;
	}
	void loadDisplayAd()
	{
		AdsManager.ShowAdmobInterstitial();
	}
} 
