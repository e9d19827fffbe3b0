/*
 * Drives the menu scene through the host's command strings and checks the printed view,
 * PlayerPrefs and the menu's fields. HostTest clears PlayerPrefs and starts the host in its
 * constructor, which xUnit runs before each test, so every test begins on a fresh main menu with
 * no saved progress. A test calls Program.Start again where it needs the menu rebuilt after
 * changing prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the host on a first run and drives it with the host's own commands.
public abstract class HostTest {

	/// <summary>
	/// The view from the constructor's Start. It is the only place the first frame's banner log
	/// shows, since View empties Debug.lines as it prints.
	/// </summary>
	protected string opening;

	protected HostTest () {
		// Prefs sit in a static dictionary that outlives each test, so clearing them first keeps
		// one test's unlocks, sound choice or best time out of the next.
		PlayerPrefs.DeleteAll ();
		opening = Program.Start ();
	}

	// The view after the last command.
	protected static string Run (params string[] commands) {
		// Each Command prints its own view and drains the log, so only the last view is returned
		// and earlier commands' log lines are lost.
		string view = "";
		foreach (string command in commands) {
			view = Program.Command (command);
		}
		return view;
	}

	protected static int Count (string view, string line) {
		// Counts whole lines, so a log printed twice gives 2. The empty item after the final
		// newline matches no line.
		return view.Split ('\n').Count (l => l == line);
	}
}

public class MenuTests : HostTest {

	/// <summary>
	/// Looked up on each use, since every load or restart builds a new Menu object.
	/// </summary>
	MainMenuScript menu { get { return GameObject.Find ("Menu").GetComponent<MainMenuScript> (); } }

	[Fact]
	public void OpenShowsMainPanelBannerAndSoundByPref () {
		Assert.Contains ("log Ad: banner", opening);
		Assert.Contains ("shown MainMenu", opening);
		Assert.DoesNotContain ("shown RaceMode", opening);
		Assert.DoesNotContain ("shown Levels", opening);
		Assert.DoesNotContain ("shown Quit", opening);
		// With prefs cleared, the opening frame is expected to store Level 1, and a stored 3 must
		// survive a restart unchanged.
		Assert.Equal (1, PlayerPrefs.GetInt ("Level"));
		Assert.True (GameObject.Find ("Bike").audio.isPlaying);

		PlayerPrefs.SetInt ("SoundOff", 1);
		PlayerPrefs.SetInt ("Level", 3);
		Program.Start ();
		Assert.False (GameObject.Find ("Bike").audio.isPlaying);
		Assert.Equal (3, PlayerPrefs.GetInt ("Level"));
	}

	[Fact]
	public void SoundButtonTurnsSoundOffAndOn () {
		// Each send is followed by one frame, so the view already shows the Bike's AudioSource
		// paused.
		Assert.Contains ("sound Bike paused", Run ("send ToggleSound"));
		Assert.Equal (1, PlayerPrefs.GetInt ("SoundOff"));
		Assert.Equal ("soundOff", menu.sound.normal.background.name);
		Assert.Contains ("sound Bike playing", Run ("send ToggleSound"));
		Assert.Equal (0, PlayerPrefs.GetInt ("SoundOff"));
		Assert.Equal ("soundOn", menu.sound.normal.background.name);
	}

	[Fact]
	public void PanelsStepForwardAndBack () {
		Assert.Contains ("shown RaceMode", Run ("send PlayGame"));
		Assert.Contains ("shown MainMenu", Run ("send BackFromRaceMenu"));
		// Prefs are set as if a knockout were under way, and opening single races is expected to
		// zero both.
		PlayerPrefs.SetInt ("Knockout", 1);
		PlayerPrefs.SetInt ("KnockOutLevel", 2);
		Assert.Contains ("shown Levels", Run ("send PlayGame", "send PlaySingrace"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Knockout"));
		Assert.Equal (0, PlayerPrefs.GetInt ("KnockOutLevel"));
		Assert.Contains ("shown RaceMode", Run ("send BackFromLevelsMenu"));

		// Escape steps back one panel at a time, then opens and closes the quit panel.
		Run ("send PlaySingrace");
		// From Levels, Escape goes to RaceMode, then MainMenu, then opens Quit with an
		// interstitial. The fourth press closes it and the fifth reopens it for QuitNo.
		Assert.Contains ("shown RaceMode", Run ("key Escape"));
		Assert.Contains ("shown MainMenu", Run ("key Escape"));
		string quit = Run ("key Escape");
		Assert.Contains ("shown Quit", quit);
		Assert.Contains ("log Ad: interstitial", quit);
		Assert.DoesNotContain ("shown Quit", Run ("key Escape"));
		Run ("key Escape");
		string no = Run ("send QuitNo");
		Assert.DoesNotContain ("shown Quit", no);
		Assert.Contains ("shown MainMenu", no);
		Run ("send QuitYes");
		Assert.True (Application.quitting);
	}

	[Fact]
	public void LevelsOpenOnlyOnceUnlocked () {
		Run ("send PlayGame", "send PlaySingrace");
		Assert.Equal ("level_lock", menu.level2.normal.background.name);
		Assert.Equal ("level_lock", menu.level3.normal.background.name);
		string locked = Run ("send PlayLevel2");
		Assert.Contains ("log Ad: interstitial", locked);
		// No scene line means Engine.loads did not change, so no load was asked for.
		Assert.DoesNotContain ("scene", locked);

		PlayerPrefs.SetInt ("Level", 3);
		// The unlocked textures are expected after a single frame, without a restart.
		Run ("frames 1");
		Assert.Equal ("level_02", menu.level2.normal.background.name);
		Assert.Equal ("level_03", menu.level3.normal.background.name);
		string level3 = Run ("send PlayLevel3");
		Assert.Contains ("scene Scene", level3);
		// The load runs at the end of Engine.Frame but GUI.drawn is not cleared by it, so that
		// frame's loading texture prints beside the new scene line.
		Assert.Contains ("texture loading", level3);
		Assert.Equal (3, PlayerPrefs.GetInt ("LevelSelected"));

		Program.Start ();
		Assert.Contains ("scene Scene", Run ("send PlayLevel1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelSelected"));
	}

	[Fact]
	public void KnockoutStartsAtStageOne () {
		Assert.Contains ("scene Scene", Run ("send PlayKnockout"));
		Assert.Equal (1, PlayerPrefs.GetInt ("KnockOutLevel"));
		// Knockout leaves LevelSelected at the cleared 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("LevelSelected"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Knockout"));
	}

	[Fact]
	public void TimebeatLoadsTheRace () {
		Assert.Contains ("scene Scene", Run ("send PlayTimebeat"));
		// 2 is the Knockout value MotorControl treats as time-beat.
		Assert.Equal (2, PlayerPrefs.GetInt ("Knockout"));
	}

	[Fact]
	public void RateUsAndMoreGamesOpenTheirAddresses () {
		Assert.Contains ("log OpenURL https://example.com/rate", Run ("send RateUs"));
		Assert.Contains ("log OpenURL https://example.com/more", Run ("send MoreGames"));
	}
}
