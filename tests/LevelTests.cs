/*
 * Plays the level through Program.Do, the way a user at standard input would, then checks the
 * scripts' results against Engine.objects, Time.timeScale, PlayerPrefs and the scripts' statics.
 * The constructor rebuilds scene 1 through Engine.Load, which drops the previous test's objects,
 * pending destroys and coroutines. Load leaves Time, PlayerPrefs and the scripts' statics as they
 * were, so tests run one at a time and a test that changes MenuHandler.soundHandle puts it back.
 * Time moves only on "wait", at 50 frames a second, so "wait 0.02" is exactly one frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share statics (LevelManager.enemy, PlayerHealth.health, Time.timeScale).
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new level as the start builds it, through the start's own commands.
/// </summary>
public class LevelTests {

	/// <summary>
	/// The LevelManager of the scene built in the constructor; after a tap that loads another scene
	/// it is stale, so such tests read Program.manager instead.
	/// </summary>
	LevelManager level;

	public LevelTests (){
		// Set here too because tests never go through Program.Main, and Load calls buildScene.
		Engine.buildScene = Program.Build;
		Engine.Load (1);
		level = Program.manager;
	}

	/// <summary>Returns what the play printed on standard output.</summary>
	static string Capture (Action play){
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		// Debug.Log writes to standard error, so silencing it keeps script logging out of the
		// captured text; the old standard output comes back even if play throws.
		Console.SetError (TextWriter.Null);
		try {
			play ();
		} finally {
			Console.SetOut (stdout);
		}
		return output.ToString ();
	}

	static string Play (params string[] commands){
		// Print is not called, so the captured text holds only usage lines and ad lines.
		return Capture (() => Array.ForEach (commands, Program.Do));
	}

	static int Count (string output, string line){
		// Counts lines that begin with the given text, so "interstitial ad shown" matches whatever
		// ad unit id follows it.
		return output.Split ('\n').Count (l => l.StartsWith (line));
	}

	static float DistanceToPlayer (Component enemy){
		return Vector3.Distance (enemy.transform.position, Program.player.transform.position);
	}

	[Fact]
	public void ClockCountsDownAsMinutesAndSecondsAndTargetCountsKills (){
		Play ("wait 1");
		// One second off a 30-second timer gives "0:29"; after 21 seconds "0:9" shows that the
		// seconds are not padded to two digits.
		Assert.Equal ("0:29", level.timeText.text);
		Assert.Equal ("0 / 2", level.targetText.text);
		Play ("wait 20");
		Assert.Equal ("0:9", level.timeText.text);
	}

	[Fact]
	public void TimeRunningOutFailsTheMissionWithOneInterstitial (){
		// The extra second after the 30-second timer runs out checks that the failure shows only
		// one interstitial.
		string output = Play ("wait 31", "wait 1");
		Assert.True (level.failed.activeSelf && level.mainCamera.activeSelf);
		Assert.False (level.player.activeSelf || level.playScreen.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, Count (output, "interstitial ad shown"));
	}

	[Fact]
	public void EnemyAttacksKillThePlayerAndTheMissionFailsLater (){
		// Enemy1 starts at x 20, which is 10 from the player at x 30, inside its
		// ActivationDistance of 15, so it chases and attacks.
		Play ("player 30 0 0", "wait 2");
		Assert.InRange (PlayerHealth.health, 1, 99);
		Play ("wait 4.5");
		Assert.False (PlayerHealth.deadbool);
		Assert.False (level.failed.activeSelf);
		// Health is already gone after 6.5 seconds, but the failed screen only appears within the
		// following 3 seconds.
		Play ("wait 3");
		Assert.True (level.failed.activeSelf);
	}

	[Fact]
	public void KillingEveryEnemyClearsTheLevelAndStoresIt (){
		// The player is moved within reach of each enemy in turn, at x 30 for Enemy1 and at x -30
		// for Enemy2, with 2 seconds for the chase and 1 for the blow.
		string output = Play ("player 30 0 0", "wait 2", "tap attack", "wait 1", "player -30 0 0", "wait 2", "tap attack", "wait 1");
		Assert.Equal (0, LevelManager.enemy);
		Assert.False (level.cleared.activeSelf);
		// Cleared shows only after a further delay, which 2.1 seconds covers.
		output += Play ("wait 2.1");
		Assert.True (level.cleared.activeSelf && !level.player.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, Count (output, "unity ad shown"));
		Assert.Equal (1, PlayerPrefs.GetInt ("level1"));
	}

	[Fact]
	public void PauseFreezesTheClockAndResumeGivesPlayBack (){
		string output = Play ("wait 1", "tap pause");
		Assert.True (level.pause.activeSelf && level.btnSound.isPlaying);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, Count (output, "interstitial ad shown"));
		Play ("wait 1");
		Assert.Equal ("0:29", level.timeText.text);
		Play ("tap resume", "wait 1");
		Assert.False (level.pause.activeSelf);
		Assert.True (level.player.activeSelf && level.playScreen.activeSelf);
		Assert.Equal ("0:28", level.timeText.text);
	}

	[Fact]
	public void NextRestartAndMenuLoadTheirBuildIndexes (){
		// LoadScene only records the index and the load happens at the end of the next frame, so
		// each tap is followed by one frame; next goes from 1 to 2, restart reloads 2, menu goes
		// to 0.
		Play ("tap next", "wait 0.02");
		Assert.Equal (2, SceneManager.GetActiveScene ().buildIndex);
		GameObject first = Program.player;
		Play ("tap restart", "wait 0.02");
		Assert.Equal (2, SceneManager.GetActiveScene ().buildIndex);
		// Restart builds a new player object instead of keeping the old one.
		Assert.NotSame (first, Program.player);
		Play ("tap menu", "wait 0.02");
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void MusicFollowsTheMenuSoundSetting (){
		Play ("wait 0.02");
		Assert.Equal (0.3f, level.music.volume);
		MenuHandler.soundHandle = false;
		try {
			// Two frames: the first ends with the reload, and the second runs the new
			// LevelManager's Start, which reads soundHandle.
			Play ("tap restart", "wait 0.04");
			Assert.Equal (0f, Program.manager.music.volume);
		} finally {
			MenuHandler.soundHandle = true;
		}
	}

	[Fact]
	public void EachAttackButtonPlaysItsClipAndSounds (){
		AttackHandle attack = Program.player.GetComponent<AttackHandle> ();
		Animation anim = Program.player.GetComponent<Animation> ();
		// The "attack" clip lasts 1 second, so it is still playing 0.1 seconds in; downHelth
		// clears within the next second.
		Play ("tap attack", "wait 0.1");
		Assert.True (anim.IsPlaying ("attack") && attack.attack1.isPlaying && AttackHandle.downHelth);
		Play ("wait 1");
		Assert.False (AttackHandle.downHelth);
		Play ("tap attack1", "wait 0.9");
		Assert.True (anim.IsPlaying ("attack1") && attack.attack2.isPlaying);
		// The "attack2" clip is 2 seconds long, so it is still playing 1.9 seconds in.
		Play ("tap attack2", "wait 1.9");
		Assert.True (anim.IsPlaying ("attack2") && attack.attack2.isPlaying);
		Play ("tap attack3", "wait 0.1");
		Assert.True (anim.IsPlaying ("attack3") && attack.attack4.isPlaying);
		Play ("wait 0.8");
		Assert.True (attack.attack2.isPlaying);
	}

	[Fact]
	public void JoystickAndGroundChooseThePlayersClip (){
		Animation anim = Program.player.GetComponent<Animation> ();
		foreach (string[] stick in new [] { new [] { "0 1", "walkForward" }, new [] { "0 -1", "walkBack" }, new [] { "0 0", "idle" }, new [] { "1 0", "walkRight" }, new [] { "-1 0", "walkLeft" } }) {
			Play ("stick " + stick[0], "wait 0.02");
			// Single also asserts that the previous walking clip was stopped, leaving exactly one
			// state enabled.
			Assert.Equal (stick[1], anim.Cast<AnimationState> ().Single (s => s.enabled).name);
		}
		// At y 3 the controller is not grounded, which selects the falling clip.
		Play ("player 0 3 0", "wait 0.02");
		Assert.Equal ("falling", anim.Cast<AnimationState> ().Single (s => s.enabled).name);
	}

	[Fact]
	public void FarEnemyWalksItsWaypointsInTurn (){
		// At the default speed of 2 and 0.04 units a frame, Enemy1 (20 from the player) takes 5
		// seconds to reach z 10, then walks 2 units back toward z 0, ending near z 8.
		Play ("wait 6");
		Vector3 place = Program.enemies[0].transform.position;
		Assert.Equal (20f, place.x);
		Assert.InRange (place.z, 7.9f, 8.1f);
	}

	[Fact]
	public void EnemySwitchesBetweenAttackAndPatrolByDistance (){
		AAttack enemy = Program.enemies[0];
		PatrolBehavior1 patrol = enemy.GetComponent<PatrolBehavior1> ();
		// At x 30 the player is 10 from Enemy1 (attack); at the origin it is 20 (patrol).
		Play ("player 30 0 0", "wait 0.02");
		Assert.True (enemy.enabled && !patrol.enabled);
		Play ("player 0 0 0", "wait 0.02");
		Assert.True (!enemy.enabled && patrol.enabled);
	}

	[Fact]
	public void EnemyChasesThenStopsFreezesAndAttacksWithinAttackDist (){
		AAttack enemy = Program.enemies[0];
		Play ("player 30 0 0", "wait 0.5");
		Assert.InRange (DistanceToPlayer (enemy), 2.5f, 9f);
		Play ("wait 2");
		Vector3 stopped = enemy.transform.position;
		float health = PlayerHealth.health;
		float played = enemy.enemyAttackSound.time;
		// One frame of attack takes exactly healthreduce (0.5) off the player's health and
		// advances the attack sound.
		Play ("wait 0.02");
		Assert.True (enemy.enemyAttackSound.time > played);
		Assert.Equal (stopped, enemy.transform.position);
		Assert.True (DistanceToPlayer (enemy) <= enemy.attackDist);
		Assert.Equal (RigidbodyConstraints.FreezeAll, enemy.GetComponent<Rigidbody> ().constraints);
		Assert.Equal (health - enemy.healthreduce, PlayerHealth.health);
		Assert.True (enemy.GetComponent<Animation> ().IsPlaying ("punch") && enemy.enemyAttackSound.isPlaying);
		Assert.True (AAttack.isDrawBloodTexture);
	}

	[Fact]
	public void PlayerBlowsDrainTheBarUntilTheEnemyDiesIntoARagdoll (){
		AAttack enemy = Program.enemies[0];
		Play ("player 30 0 0", "wait 0.3");
		// The bar stays hidden until a blow has landed.
		Assert.False (enemy.healthBack.activeSelf);
		Play ("wait 1.8", "tap attack", "wait 0.1");
		Assert.True (enemy.healthBack.activeSelf);
		Assert.InRange (enemy.life_line.fillAmount, 0.01f, 0.99f);
		Vector3 place = enemy.transform.position;
		Play ("wait 0.5");
		Assert.DoesNotContain (enemy.gameObject, Engine.objects);
		Assert.Equal (1, LevelManager.enemyPlus);
		Assert.True (enemy.enemyDeathSound.isPlaying);
		Assert.Equal (place, Engine.objects.Single (o => o.name == "Ragdoll(Clone)").transform.position);
	}

	[Fact]
	public void PlayerBlowsCountOnlyWithinReachWhileAlive (){
		AAttack enemy = Program.enemies[0];
		Play ("player 30 0 0", "tap attack", "wait 0.5");
		// The first blow lands while Enemy1 is still 10 away, beyond its playerAttackDistance of
		// 3, so it does no damage.
		Assert.True (AttackHandle.downHelth && DistanceToPlayer (enemy) > enemy.playerAttackDistance);
		Assert.Equal (1f, enemy.enemyHealth);
		// Six more seconds of attacks kill the player, after which even a blow in reach does no
		// damage.
		Play ("wait 6");
		Assert.False (PlayerHealth.deadbool);
		Play ("tap attack", "wait 0.5");
		Assert.True (AttackHandle.downHelth && enemy.playerAttack);
		Assert.Equal (1f, enemy.enemyHealth);
	}

	[Fact]
	public void AnimalMovesFarAwayThenChasesAndBitesWithinRange (){
		Animal_attack1 animal = Program.animal;
		Animation anim = animal.GetComponent<Animation> ();
		Play ("wait 0.1");
		Assert.True (anim.IsPlaying ("run"));
		// At z -15 the player is 10 from the animal at z -25, inside its ActivationDistance of 15.
		Play ("player 0 0 -15", "wait 0.1");
		Assert.Equal (Program.player.transform.position, animal.agent.destination);
		Assert.True (animal.transform.position.z > -25f);
		Play ("wait 2.5");
		Assert.True (anim.IsPlaying ("bite") && Animal_attack1.isDrawBloodTexture);
		Assert.True (animal.life_line.fillAmount < 1f);
	}

	[Fact]
	public void BannerShowsOnStartAndInterstitialWhenAsked (){
		string output = Play ("wait 0.02");
		Assert.Equal (1, Count (output, "banner ad shown at Top"));
		Assert.Equal (0, Count (output, "interstitial ad shown"));
		output = Capture (level.intersitial.showInterstitialAd);
		Assert.Equal (1, Count (output, "interstitial ad shown"));
	}

	[Fact]
	public void AtMostOneAdPerLevelLoadAcrossPauseAndFail (){
		// The pause shows the level's one interstitial; the later failure shows none; after a
		// restart a pause shows one again.
		string output = Play ("wait 0.1", "tap pause", "tap resume", "wait 31");
		Assert.True (level.failed.activeSelf);
		Assert.Equal (1, Count (output, "interstitial ad shown"));
		output = Play ("tap restart", "wait 0.04", "tap pause");
		Assert.Equal (1, Count (output, "interstitial ad shown"));
	}
}
