/*
 * Plays races through the host and checks bike positions, HUD labels, panels and saved prefs
 * against times worked out from the fixed 0.02 s frame, where 50 frames make one second. A race
 * starts with a send from the menu, which loads the scene at the end of that frame. Held touches
 * and fixed frame counts then make finish times exact enough to compare to one decimal.
 */
using UnityEngine;
using Xunit;

public class RaceTests : HostTest {

	// The start line of the race scene; the finish is 300 m on. The rivals ride at 25, 18 and 16,
	// the player at 20, and 35 with the booster, held at 690 50, for its tank's 5 s.
	const float startLine = -534.8726f;

	static float Z (string bike) {
		return GameObject.Find (bike).transform.position.z;
	}

	/// <summary>
	/// Looked up after every load, since Engine.Load replaces every GameObject.
	/// </summary>
	static MotorControl Player () {
		return GameObject.Find ("Player").GetComponent<MotorControl> ();
	}

	[Fact]
	public void PlayerAndThisModesRivalsRideFromTheStartLine () {
		Run ("send PlayLevel1", "frames 50");
		// Precision 1 compares to one decimal. Bike2 and Bike3 stay put because a single race
		// counts only Bike1.
		Assert.Equal (startLine + 20, Z ("Player"), 1);
		Assert.Equal (startLine + 25, Z ("Bike1"), 1);
		Assert.Equal (startLine, Z ("Bike2"));
		Assert.Equal (startLine, Z ("Bike3"));
	}

	[Fact]
	public void PositionIsOnePlusTheRivalsAhead () {
		Run ("send PlayKnockout", "frames 1");
		Player ().speed = 17;
		// At 17 m/s the player trails Bike1 at 25 and Bike2 at 18 but leads Bike3 at 16, so two
		// rivals are ahead and the player is 3 of 4.
		Assert.Contains ("label 3 / 4", Run ("frames 100"));
	}

	[Fact]
	public void TimebeatHudShowsClockBestTimeAndMetresLeft () {
		string hud = Run ("send PlayTimebeat", "frames 51");
		Assert.Contains ("texture best_time_with_pause", hud);
		// About 1.0 s has run, the best time is still 0, and 300 m less about 20 m ridden leaves
		// 279 m.
		Assert.Contains ("label 00:01:0", hud);
		Assert.Contains ("label 00:00:0", hud);
		Assert.Contains ("label 279 m", hud);
		// No rival rides in time-beat.
		Assert.Equal (startLine, Z ("Bike1"));
	}

	[Fact]
	public void BoosterSpendsTheTankForSpeedAndLeanPitches () {
		Run ("send PlayLevel1");
		// 100 frames are 2 s, so 70 m at 35 m/s, and the tank falls from 100 to 60.
		Assert.Contains ("button boostTank_3", Run ("touch 690 50 100"));
		Assert.Equal (startLine + 70, Z ("Player"), 1);
		// The remaining 60 lasts 3 of these 4 s, after which the tank shows empty.
		Assert.Contains ("button boostTank_empty", Run ("touch 690 50 200"));
		float z = Z ("Player");
		Run ("touch 690 50 10");
		// 10 frames at the plain 20 m/s are 0.2 s, or 4 m, even with the touch still held.
		Assert.Equal (z + 4, Z ("Player"), 1);

		Transform player = GameObject.Find ("Player").transform;
		// Touch y 200 becomes GUI y 280 and 330 becomes 150, inside the lean buttons. With no
		// touch, pitch starts at 0 in each Update.
		Run ("touch 690 200 1");
		Assert.Equal (-15, player.rotation.eulerAngles.x);
		Run ("touch 690 330 1");
		Assert.Equal (15, player.rotation.eulerAngles.x);
		Run ("frames 1");
		Assert.Equal (0, player.rotation.eulerAngles.x);
	}

	[Fact]
	public void SingleRaceIsWonByTheFirstOverTheLine () {
		// 800 frames are 16 s. The player needs 15 s for 300 m and Bike1 only 12, so the player is
		// second and nothing unlocks.
		string lost = Run ("send PlayLevel1", "frames 800");
		Assert.Contains ("texture over-dialogue", lost);
		Assert.Contains ("label Position : 2", lost);
		Assert.Equal (1, PlayerPrefs.GetInt ("Level"));

		// Holding the booster 250 frames empties the tank: 5 s at 35 m/s covers 175 m, the last
		// 125 m at 20 m/s take 6.25 s, and the total of 11.25 s beats Bike1's 12.
		Assert.Contains ("texture level-complete", Run ("send RetryGame", "touch 690 50 250", "frames 400"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Level"));
		// Replaying an earlier level never lowers what is unlocked.
		PlayerPrefs.SetInt ("Level", 3);
		Run ("send RetryGame", "touch 690 50 250", "frames 400");
		Assert.Equal (3, PlayerPrefs.GetInt ("Level"));
	}

	[Fact]
	public void KnockoutStagesNeedTopThreeTopTwoThenAWin () {
		// Stage 1 rides all three rivals, stage 2 only Bike1 and Bike2, stage 3 only Bike1. Each
		// speed lands just inside or just outside the places allowed, and 1600 frames, 32 s, let
		// even 10 m/s finish its 30 s ride.
		var cases = new (int stage, float speed, string panel)[] {
			(1, 17, "level-complete"), (1, 10, "over-dialogue"),
			(2, 20, "level-complete"), (2, 17, "over-dialogue"),
			(3, 30, "level-complete"), (3, 20, "over-dialogue") };
		foreach (var c in cases) {
			Program.Start ();
			Run ("send PlayKnockout");
			// PlayKnockout stores stage 1, so the wanted stage is written over it before the first
			// race frame.
			PlayerPrefs.SetInt ("KnockOutLevel", c.stage);
			Run ("frames 1");
			Player ().speed = c.speed;
			Assert.Contains ("texture " + c.panel, Run ("frames 1600"));
		}
	}

	[Fact]
	public void LevelCompleteOffersNextUntilTheLastStage () {
		string won = Run ("send PlayKnockout", "touch 690 50 250", "frames 400");
		// Only one interstitial shows across the frames after the win.
		Assert.Equal (1, Count (won, "log Ad: interstitial"));
		// 400 270 is the next button, which reloads the race with the stage raised to 2.
		Assert.Contains ("scene Scene", Run ("click 400 270"));
		Assert.Equal (2, PlayerPrefs.GetInt ("KnockOutLevel"));
		// Stage 2 has the player and two rivals.
		Assert.Contains ("label 1 / 3", Run ("frames 1"));
		Run ("touch 690 50 250", "frames 400", "click 400 270");
		Assert.Contains ("label 1 / 2", Run ("frames 1"));
		string last = Run ("touch 690 50 250", "frames 400");
		Assert.Contains ("label Congratulations! You Win", last);
		Assert.DoesNotContain ("button next", last);
		// 280 270 retries and 520 270 returns to the menu, on the win panel as on game over.
		Assert.Contains ("scene Scene", Run ("click 280 270"));
		Assert.Contains ("scene MainMenu", Run ("touch 690 50 250", "frames 400", "click 520 270"));

		Program.Start ();
		Run ("send PlaySingrace", "send PlayLevel1", "touch 690 50 250", "frames 400", "click 400 270");
		// In single races next raises LevelSelected instead, and after level 3 no next button is
		// offered.
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelSelected"));
		Assert.Contains ("button next", Run ("touch 690 50 250", "frames 400"));
		Run ("click 400 270", "touch 690 50 250");
		Assert.DoesNotContain ("button next", Run ("frames 400"));
	}

	[Fact]
	public void TimebeatKeepsTheBestTimeForLaterRaces () {
		Run ("send PlayTimebeat", "frames 800");
		float best = PlayerPrefs.GetFloat ("BestTime");
		// 15 s is 300 m at the plain 20 m/s.
		Assert.Equal (15, best, 1);
		string over = Run ("key C");
		Assert.Contains ("label Completed Segment : 1", over);
		Assert.Contains ("label Best Time : 00:15:0", over);

		Run ("send RetryGame", "touch 690 50 250", "frames 400");
		// The boosted run of about 11.25 s replaces the 15. The plain third run's 15 s leaves it
		// unchanged while the HUD shows it.
		Assert.Equal (11.2, PlayerPrefs.GetFloat ("BestTime"), 1);
		best = PlayerPrefs.GetFloat ("BestTime");
		Assert.Contains ("label 00:11:2", Run ("send RetryGame", "frames 800"));
		Assert.Equal (best, PlayerPrefs.GetFloat ("BestTime"));
	}

	[Fact]
	public void HudShowsPositionOfRidersAndMetresLeft () {
		string first = Run ("send PlayLevel1", "frames 1");
		Assert.Contains ("texture position_with_pause", first);
		// A single race counts the player and Bike1. The first frame rides a few metres, so 299 m
		// are left, and 50 frames more at 20 m/s leave 279.
		Assert.Contains ("label 1 / 2", first);
		Assert.Contains ("label 299", first);
		Assert.Contains ("label 279", Run ("frames 50"));

		Program.Start ();
		Assert.Contains ("label 1 / 4", Run ("send PlayKnockout", "frames 1"));
	}

	[Fact]
	public void PauseStopsTimeUntilResumed () {
		Run ("send PlayLevel1", "frames 10");
		Transform player = GameObject.Find ("Player").transform;
		// 80 70 is the pause button.
		string paused = Run ("click 80 70");
		Assert.Contains ("shown Pause", paused);
		Assert.Equal (1, Count (paused, "log Ad: interstitial"));
		float z = player.position.z;
		// Movement uses Time.deltaTime, which is the frame times Time.timeScale, so an unchanged z
		// shows the pause stopped time.
		Assert.DoesNotContain ("log Ad", Run ("frames 10"));
		Assert.Equal (z, player.position.z);

		Assert.DoesNotContain ("shown Pause", Run ("key Escape"));
		Assert.Contains ("shown Pause", Run ("key Escape"));
		Assert.DoesNotContain ("shown Pause", Run ("send ResumeGame"));
		Run ("frames 1");
		Assert.True (player.position.z > z);

		Run ("key Escape");
		Assert.Contains ("scene Scene", Run ("send RetryGame"));
		// Engine.Load keeps statics, so timeScale must already be back at 1, or the reloaded race
		// would stand still.
		Assert.Equal (1, Time.timeScale);
		Run ("key Escape");
		Assert.Contains ("scene MainMenu", Run ("send GotoMainMenu"));
	}

	[Fact]
	public void CKeyForcesGameOverPanel () {
		string over = Run ("send PlayLevel1", "key C");
		Assert.Contains ("texture over-dialogue", over);
		Assert.Contains ("label Position : 1", over);
		// C at once ends the race with every bike on the start line, so the player is first with 0
		// m covered.
		Assert.Contains ("label Distance Covered : 0 m", over);
		Assert.Equal (1, Count (over, "log Ad: interstitial"));
		// The ad shows once, not on every frame the panel stays.
		Assert.DoesNotContain ("log Ad", Run ("frames 5"));
		Assert.Contains ("scene Scene", Run ("click 280 270"));
		Assert.Contains ("scene MainMenu", Run ("key C", "click 520 270"));
	}

	[Fact]
	public void RaceSoundRunsOnOrPausesBySoundOff () {
		// AudioSource.time grows by 0.02 for each frame it plays, so 50 frames give 1.00.
		Assert.Contains ("sound Player playing 1.00", Run ("send PlayLevel1", "frames 50"));
		Program.Start ();
		// SoundOff is a pref, so a toggle made in the menu carries into the race.
		Assert.Contains ("sound Player paused", Run ("send ToggleSound", "send PlayLevel1", "frames 50"));
	}
}
