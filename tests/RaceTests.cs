using UnityEngine;
using Xunit;

public class RaceTests : HostTest {

	[Fact]
	public void HudShowsPositionOfRidersAndMetresLeft () {
		string first = Run ("send PlayLevel1", "frames 1");
		Assert.Contains ("texture position_with_pause", first);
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
		string paused = Run ("click 80 70");
		Assert.Contains ("shown Pause", paused);
		Assert.Equal (1, Count (paused, "log Ad: interstitial"));
		float z = player.position.z;
		Assert.DoesNotContain ("log Ad", Run ("frames 10"));
		Assert.Equal (z, player.position.z);

		Assert.DoesNotContain ("shown Pause", Run ("key Escape"));
		Assert.Contains ("shown Pause", Run ("key Escape"));
		Assert.DoesNotContain ("shown Pause", Run ("send ResumeGame"));
		Run ("frames 1");
		Assert.True (player.position.z > z);

		Run ("key Escape");
		Assert.Contains ("scene Scene", Run ("send RetryGame"));
		Assert.Equal (1, Time.timeScale);
		Run ("key Escape");
		Assert.Contains ("scene MainMenu", Run ("send GotoMainMenu"));
	}

	[Fact]
	public void CKeyForcesGameOverPanel () {
		string over = Run ("send PlayLevel1", "key C");
		Assert.Contains ("texture over-dialogue", over);
		Assert.Contains ("label Position : 1", over);
		Assert.Contains ("label Distance Covered : 0 m", over);
		Assert.Equal (1, Count (over, "log Ad: interstitial"));
		Assert.DoesNotContain ("log Ad", Run ("frames 5"));
		Assert.Contains ("scene Scene", Run ("click 280 270"));
		Assert.Contains ("scene MainMenu", Run ("key C", "click 520 270"));
	}

	[Fact]
	public void RaceSoundRunsOnOrPausesBySoundOff () {
		Assert.Contains ("sound Player playing 1.00", Run ("send PlayLevel1", "frames 50"));
		Program.Start ();
		Assert.Contains ("sound Player paused", Run ("send ToggleSound", "send PlayLevel1", "frames 50"));
	}
}
