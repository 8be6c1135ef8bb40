// The start: does Unity's part for these scripts. It builds the level as its scene would hold it,
// then reads commands from standard input, one a line, runs their frames and prints the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Printed for any line that matches no command, including a known command with a wrong word
	/// count or an unparsable number.
	/// </summary>
	public const string usage = "usage: wait SECONDS | tap NAME | stick H V | player X Y Z";
	public static GameObject player;
	/// <summary>
	/// These three keep pointing at the last level built: Build reassigns them only for scenes 1 to
	/// 9, and Print reads them only while player is set.
	/// </summary>
	public static AAttack[] enemies;
	public static Animal_attack1 animal;
	public static LevelManager manager;
	/// <summary>
	/// Every AudioSource made by Sound since the last Build; Print lists those still counting down.
	/// </summary>
	public static List<AudioSource> sounds = new List<AudioSource> ();
	/// <summary>
	/// Tap names mapped to the current scene's handlers; cleared on every Build, so in scene 0
	/// every tap prints usage.
	/// </summary>
	static Dictionary<string, Action> buttons = new Dictionary<string, Action> ();

	public static void Main (){
		// Print joins floats into strings and Do parses them, both through the current culture;
		// invariant keeps "0.5" from becoming "0,5".
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Must be set before Load, because Load and every later scene change call buildScene.
		Engine.buildScene = Build;
		Engine.Load (1);
		// Runs until end of input; every line, even a rejected one, is followed by a state print.
		for (string line; (line = Console.ReadLine ()) != null;) {
			Do (line);
			Print ();
		}
	}

	public static void Do (string line){
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// One number per word after the first, NaN where a word does not parse, so the checks
		// below reject it: "stick 1 x" gives [1, NaN] and prints usage, while "wait 1.5" runs 75
		// frames.
		float[] value = word.Skip (1).Select (w => float.TryParse (w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray ();
		if (word.Length == 2 && word[0] == "wait" && !float.IsNaN (value[0])) {
			Engine.Run (value[0]);
		} else if (word.Length == 2 && word[0] == "tap" && buttons.ContainsKey (word[1])) {
			buttons[word[1]] ();
		} else if (word.Length == 3 && word[0] == "stick" && !value.Contains (float.NaN)) {
			ETCInput.SetAxis ("Horizontal", value[0]);
			ETCInput.SetAxis ("Vertical", value[1]);
		} else if (word.Length == 4 && word[0] == "player" && player && !value.Contains (float.NaN)) {
			player.transform.position = new Vector3 (value[0], value[1], value[2]);
		} else {
			Console.WriteLine (usage);
		}
	}

	/// <summary>Scene 0 is the menu, empty here; 1 to 9 are the level.</summary>
	public static void Build (int buildIndex){
		// Reset first so that neither the taps nor the sound list of the previous scene outlive
		// it.
		buttons.Clear ();
		sounds.Clear ();
		player = null;
		if (buildIndex == 0) {
			return;
		}
		// Make returns inactive objects, and components added to an inactive object are not
		// awoken, so every field set below is in place before SetActive at 122 runs Awake.
		player = Make ("Player", 0, 0, 0);
		player.tag = "Player";
		player.AddComponent<CharacterController> ();
		Animation anim = player.AddComponent<Animation> ();
		AttackHandle attack = player.AddComponent<AttackHandle> ();
		attack.AttackButton = Clip (anim, "attack", 1f);
		attack.AttackButton1 = Clip (anim, "attack1", 1f);
		// Clip lengths are in seconds; "attack2" is the one 2-second clip.
		attack.AttackButton2 = Clip (anim, "attack2", 2f);
		attack.AttackButton3 = Clip (anim, "attack3", 1f);
		attack.attack1 = Sound ("swing", 0.5f);
		attack.attack2 = Sound ("hit", 0.5f);
		attack.attack3 = Sound ("kick", 0.5f);
		attack.attack4 = Sound ("slam", 0.5f);
		attack.enemyHelthDown = 0.05f;
		CharacterAnimation walking = player.AddComponent<CharacterAnimation> ();
		walking.idle = Clip (anim, "idle", 1f);
		walking.walkForward = Clip (anim, "walkForward", 1f);
		walking.walkBack = Clip (anim, "walkBack", 1f);
		walking.walkRight = Clip (anim, "walkRight", 1f);
		walking.walkLeft = Clip (anim, "walkLeft", 1f);
		walking.falling = Clip (anim, "falling", 1f);
		player.AddComponent<PlayerHealth> ();
		player.SetActive (true);

		// Enemy reads player.transform, so the player must exist before the enemies are made.
		enemies = new [] { Enemy ("Enemy1", 20, 10), Enemy ("Enemy2", -20, -10) };

		GameObject beast = Make ("Animal", 0, 0, -25);
		beast.tag = "Animal";
		beast.AddComponent<UnityEngine.AI.NavMeshAgent> ();
		beast.AddComponent<Rigidbody> ();
		beast.AddComponent<CapsuleCollider> ();
		anim = beast.AddComponent<Animation> ();
		animal = beast.AddComponent<Animal_attack1> ();
		animal.moveAnim = Clip (anim, "run", 1f);
		animal.attackAnim = Clip (anim, "bite", 1f);
		animal.idleAnim = Clip (anim, "rest", 1f);
		animal.deathAnim = Clip (anim, "die", 1f);
		animal.attackDist = 2f;
		animal.ActivationDistance = 15;
		animal.model1 = animal.animalForDist = beast.transform;
		animal.player = animal.playerForDist = player.transform;
		// The bar's object is never activated; only its fillAmount is read.
		animal.life_line = Make ("LifeBar", 0, 0, 0).AddComponent<Image> ();
		beast.SetActive (true);

		GameObject level = Make ("LevelManager", 0, 0, 0);
		manager = level.AddComponent<LevelManager> ();
		manager.failed = Make ("Failed", 0, 0, 0);
		manager.cleared = Make ("Cleared", 0, 0, 0);
		manager.pause = Make ("Pause", 0, 0, 0);
		manager.playScreen = Make ("PlayScreen", 0, 0, 0);
		manager.timeText = manager.playScreen.AddComponent<Text> ();
		manager.targetText = manager.playScreen.AddComponent<Text> ();
		manager.mainCamera = Make ("SceneCamera", 0, 0, 0);
		manager.player = player;
		// 30 seconds of play; totalEnemy 2 gives the "0 / 2" target text.
		manager.timer = 30;
		manager.totalEnemy = enemies.Length;
		manager.timeFaildCounter = 2;
		manager.playerDeadCounter = 3;
		manager.btnSound = Sound ("click", 0.3f);
		// A 60-second music clip, so it is still counting down well past the 30-second timer.
		manager.music = Sound ("music", 60f);
		manager.intersitial = level.AddComponent<AdScriptIntersitial> ();
		level.AddComponent<Banner> ();
		// The manager's object goes active only after all its fields are set, since activation
		// runs its Awake.
		foreach (GameObject screen in new [] { level, manager.failed, manager.cleared, manager.pause, manager.playScreen, manager.mainCamera }) {
			screen.SetActive (true);
		}

		// Bound to this scene's instances, so taps act on the level just built.
		buttons["attack"] = attack.ClickOnAttack;
		buttons["attack1"] = attack.ClickOnAttack1;
		buttons["attack2"] = attack.ClickOnAttack2;
		buttons["attack3"] = attack.ClickOnAttack3;
		buttons["pause"] = manager.Paused;
		buttons["resume"] = manager.Resume;
		buttons["menu"] = manager.menu;
		buttons["restart"] = manager.restart;
		buttons["next"] = manager.next;
	}

	/// <summary>
	/// Each enemy patrols between (x, 0, 0) and (x, 0, patrolZ): Enemy1 from z 0 to 10, Enemy2 from
	/// z 0 to -10.
	/// </summary>
	static AAttack Enemy (string name, float x, float patrolZ){
		GameObject body = Make (name, x, 0, 0);
		PatrolBehavior1 patrol = body.AddComponent<PatrolBehavior1> ();
		patrol.waypoints = new [] { Make ("Waypoint", x, 0, 0).transform, Make ("Waypoint", x, 0, patrolZ).transform };
		Animation anim = body.AddComponent<Animation> ();
		AAttack enemy = body.AddComponent<AAttack> ();
		enemy.moveAnim = Clip (anim, "walk", 1f);
		enemy.attackAnim = Clip (anim, "punch", 1f);
		enemy.idleAnim = Clip (anim, "stand", 1f);
		enemy.healthreduce = 0.5f;
		enemy.enemyHealth = 1f;
		enemy.attackDist = 2f;
		enemy.ActivationDistance = 15;
		enemy.playerAttackDistance = 3f;
		enemy.healthBack = Make ("HealthBack", x, 2, 0);
		enemy.life_line = enemy.healthBack.AddComponent<Image> ();
		// The ragdoll template stays inactive at the origin; its copy is named "Ragdoll(Clone)".
		enemy.deathRagdoll = Make ("Ragdoll", 0, 0, 0);
		enemy.enemyAttackSound = Sound ("growl", 0.5f);
		enemy.enemyDeathSound = Sound ("scream", 1f);
		EnemyHandle handle = body.AddComponent<EnemyHandle> ();
		handle.activateDistance = 15f;
		handle.player = player.transform;
		body.AddComponent<Rigidbody> ();
		body.AddComponent<CapsuleCollider> ();
		body.SetActive (true);
		return enemy;
	}

	/// <summary>A new object, inactive until the scene's values are set.</summary>
	static GameObject Make (string name, float x, float y, float z){
		GameObject o = new GameObject (name);
		// Deactivated at once so that AddComponent calls on it run no Awake.
		o.SetActive (false);
		o.transform.position = new Vector3 (x, y, z);
		return o;
	}

	static AnimationClip Clip (Animation anim, string name, float length){
		AnimationClip clip = new AnimationClip (name, length);
		// Registered under its own name, so Play("attack") finds this state.
		anim.AddClip (clip, name);
		return clip;
	}

	static AudioSource Sound (string name, float length){
		GameObject o = new GameObject (name);
		AudioSource source = o.AddComponent<AudioSource> ();
		source.clip = new AudioClip (name, length);
		sounds.Add (source);
		return source;
	}

	static string Playing (Animation anim){
		// Names of enabled states, comma-separated; empty when nothing plays.
		return string.Join (",", anim.Cast<AnimationState> ().Where (s => s.enabled).Select (s => s.name));
	}

	public static void Print (){
		// Levels 1 to 9 whose "levelN" key holds 1; after level 1 is cleared this prints "1".
		Console.WriteLine ("scene " + SceneManager.GetActiveScene ().buildIndex + ", levels stored: " + string.Join (",", Enumerable.Range (1, 9).Where (i => PlayerPrefs.GetInt ("level" + i) == 1)));
		// Scene 0 has no player or level, so only the first line prints.
		if (!player) {
			return;
		}
		string screens = string.Join (",", new [] { manager.failed, manager.cleared, manager.pause, manager.playScreen, manager.mainCamera }.Where (s => s.activeSelf).Select (s => s.name));
		Console.WriteLine ("  time " + manager.timeText.text + ", target " + manager.targetText.text + ", screens " + screens + ", timeScale " + Time.timeScale + ", music " + manager.music.volume);
		Console.WriteLine ("  player " + player.transform.position + " health " + PlayerHealth.health + " alive " + PlayerHealth.deadbool + " clips " + Playing (player.GetComponent<Animation> ()) + " downHelth " + AttackHandle.downHelth);
		foreach (AAttack e in enemies) {
			// A destroyed enemy has left Engine.objects and prints "killed" instead of its state.
			Console.WriteLine ("  " + e.gameObject.name + (!Engine.objects.Contains (e.gameObject) ? " killed" : " " + e.transform.position + " attack " + e.enabled + " patrol " + e.GetComponent<PatrolBehavior1> ().enabled + " health " + e.enemyHealth + " bar " + e.healthBack.activeSelf + " clips " + Playing (e.GetComponent<Animation> ())));
		}
		Console.WriteLine ("  enemy blood " + AAttack.isDrawBloodTexture);
		Console.WriteLine ("  animal " + animal.transform.position + " destination " + animal.agent.destination + " life_line " + animal.life_line.fillAmount + " blood " + Animal_attack1.isDrawBloodTexture + " clips " + Playing (animal.GetComponent<Animation> ()));
		Console.WriteLine ("  sounds " + string.Join (",", sounds.Where (s => s.isPlaying).Select (s => s.clip.name)));
	}
}
