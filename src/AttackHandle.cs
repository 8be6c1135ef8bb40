/*
 * Plays the player's four attack animations when UI buttons call in. Through the static downHelth,
 * it reports whether any of them is playing, and AAttack reads that flag to damage enemies in
 * range. Start copies enemyHelthDown into the static healthReduceEnemy, so the last AttackHandle
 * to start sets the damage for every enemy.
 */
using UnityEngine;

public class AttackHandle : MonoBehaviour {

	public AnimationClip AttackButton;
	public AnimationClip AttackButton1;
	public AnimationClip AttackButton2;
	public AnimationClip AttackButton3;
	public static float healthReduceEnemy = 0;
	public AudioSource attack1;
	public AudioSource attack2;
	public AudioSource attack3;
	public AudioSource attack4;
	public float enemyHelthDown;
	public static bool downHelth;


	public void Start(){
		healthReduceEnemy = enemyHelthDown;
		// Layer 1 sits above the default layer 0, so attack clips override lower-layer animation.
		// WrapMode.Once ends each clip so IsPlaying turns false.
		GetComponent<Animation> () [AttackButton.name].layer = 1;
		GetComponent<Animation> () [AttackButton.name].wrapMode = WrapMode.Once;

		GetComponent<Animation> () [AttackButton1.name].layer = 1;
		GetComponent<Animation> () [AttackButton1.name].wrapMode = WrapMode.Once;

		GetComponent<Animation> () [AttackButton2.name].layer = 1;
		GetComponent<Animation> () [AttackButton2.name].wrapMode = WrapMode.Once;

		GetComponent<Animation> () [AttackButton3.name].layer = 1;
		GetComponent<Animation> () [AttackButton3.name].wrapMode = WrapMode.Once;
	}

	void Update(){
		if (GetComponent<Animation> ().IsPlaying (AttackButton.name)) {
			downHelth = true;
		}else if (GetComponent<Animation> ().IsPlaying (AttackButton1.name)) {
			downHelth = true;
		}else if (GetComponent<Animation> ().IsPlaying (AttackButton2.name)) {
			downHelth = true;
		} else if (GetComponent<Animation> ().IsPlaying (AttackButton3.name)) {
			downHelth = true;
		} else {
			downHelth = false;
		}
	}
	public void ClickOnAttack(){
		GetComponent<Animation>().CrossFade(AttackButton.name, 0.1f, PlayMode.StopAll);
		attack1.Play ();
	}
	public void ClickOnAttack1(){
		GetComponent<Animation>().CrossFade(AttackButton1.name, 0.1f, PlayMode.StopAll);
		attack1.Play ();
		// Invoke finds Attack2 by its name string, so renaming that method stops the delayed
		// sound.
		Invoke ("Attack2", 0.8f);
	}
	public void ClickOnAttack2(){
		GetComponent<Animation>().CrossFade(AttackButton2.name, 0.1f, PlayMode.StopAll);
		attack1.Play ();
		Invoke ("Attack2", 0.8f);
		// The second sound is scheduled twice, at 0.8 and at 1.8 seconds after the click.
		Invoke ("Attack2", 1.8f);
	}
	public void ClickOnAttack3(){
		GetComponent<Animation>().CrossFade(AttackButton3.name, 0.1f, PlayMode.StopAll);
		attack4.Play ();
		Invoke ("Attack2", 0.8f);
	}
	private void Attack2(){
		attack2.Play ();
	}
}
