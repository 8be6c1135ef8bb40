/*
 * Drives one melee enemy that patrols until the player comes near, then chases and attacks. Each
 * Update compares the player distance against three ranges. ActivationDistance switches between
 * the PatrolBehavior1 component and chasing, attackDist switches from chasing to attacking, and
 * playerAttackDistance shows the health bar and lets the player's attacks land. Damage moves
 * through statics: AttackAnimation subtracts from PlayerHealth.health, while
 * AttackHandle.downHelth and healthReduceEnemy drain enemyHealth. Awake needs an object tagged
 * Player, and Start needs the three clips on the Animation component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AAttack : MonoBehaviour {

	public float healthreduce;
	public Transform player;
	public float enemyHealth;
	public AnimationClip moveAnim;
	public AnimationClip attackAnim;
	public AnimationClip idleAnim;
	public float attackDist = 20.0f;
	public int ActivationDistance = 30;
	public Transform model1;
	[HideInInspector]
	public Transform model;
	private Transform _me;
	[HideInInspector]
	public Transform animalForDist;
	public Transform playerForDist;
	public float localSpeed = 5.0f;
	private float tempspeed;
	/// <summary>
	/// Static, so every instance shares one value; while it is true, an enemy beyond attackDist
	/// stops chasing and takes the stop branch.
	/// </summary>
	public static bool isEnemyHitDown;
	public static bool isDrawBloodTexture = false; // blood texture when enemy attack you

	public PatrolBehavior1 patrolling;
	public bool playerAttack; // enemy attack you, you others
	public float playerAttackDistance;
	public GameObject healthBack;
	public Image life_line;
	public GameObject deathRagdoll;
	public AudioSource enemyAttackSound;
	public AudioSource enemyDeathSound;

	void Awake(){
		model1 = gameObject.transform;
		animalForDist = gameObject.transform;
		// FindGameObjectWithTag returns null when no object carries the tag, so a scene without a
		// Player-tagged object throws here.
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		playerForDist = GameObject.FindGameObjectWithTag ("Player").transform;
		patrolling = GetComponent<PatrolBehavior1> ();
	}


	void Start(){
		healthBack.SetActive (false);
		model = gameObject.transform;
		isDrawBloodTexture = false;
		// tempspeed keeps the configured speed so the chase and stop branches can restore it after
		// the attack branch sets localSpeed to zero.
		tempspeed = localSpeed;
		if (!_me) {
			_me = transform;
		}
		model.GetComponent<Animation> () [moveAnim.name].wrapMode = WrapMode.Loop;
		model.GetComponent<Animation> ().Stop (attackAnim.name);
		model.GetComponent<Animation> () [attackAnim.name].wrapMode = WrapMode.Loop;
		model.GetComponent<Animation> () [idleAnim.name].wrapMode = WrapMode.Once;
	}


	void Update(){
		if (Vector3.Distance (playerForDist.position, animalForDist.position) <= ActivationDistance) { // if player in there
			patrolling.enabled = false;
			if (Vector3.Distance (_me.position, player.position) > attackDist && !isEnemyHitDown) { // move to enemy
				GetComponent<Rigidbody>().useGravity = true;

				model.GetComponent<Animation>().Stop(attackAnim.name); // stop attack animation
				localSpeed = tempspeed; // move next to enemy

				// move forward
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				// Slerp at rate deltaTime times 9 turns only part of the way each frame, and the
				// next line zeroes pitch and roll so the enemy stays upright when the player is
				// higher or lower.
				_me.rotation = Quaternion.Slerp (_me.rotation, Quaternion.LookRotation(player.position - _me.position), Time.deltaTime * 9.0f);
				_me.eulerAngles = new Vector3(0, _me.eulerAngles.y, 0);
				Vector3 moveDirection = _me.TransformDirection(0, 0, localSpeed);
				GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + moveDirection * Time.deltaTime);
				model.GetComponent<Animation> ().Play (moveAnim.name);

			} else if (Vector3.Distance (_me.position, player.position) <= attackDist) { // attack to enemy
				AttackSound ();
				localSpeed = 0; // attack to the enemy
				StartCoroutine (AttackAnimation());
				Attack();
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll; // freeze while attack

			} else { // stop
				model.GetComponent<Animation> () [attackAnim.name].layer = -1;
				localSpeed = tempspeed;

			}
		}

		if (Vector3.Distance (playerForDist.position, animalForDist.position) > ActivationDistance) { // if player not in there
			patrolling.enabled = true;
			model.GetComponent<Animation> ().Stop (attackAnim.name); // stop attack
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll; // freeze while idle
		}

		if (Vector3.Distance (playerForDist.position, animalForDist.position) < playerAttackDistance) { // enemy attack you
			playerAttack = true;
			life_line.enabled = true;
			healthBack.SetActive (true);
		} else {
			playerAttack = false;
			life_line.enabled = false;
			healthBack.SetActive (false);
		}
		// enemyHealth drops by healthReduceEnemy on every frame that all three flags hold, so a
		// player swing that plays for 30 frames with a reduction of 0.01 removes 0.3.
		if (playerAttack && AttackHandle.downHelth && PlayerHealth.deadbool) {
			enemyHealth -= AttackHandle.healthReduceEnemy;
		}
		// Image clamps fillAmount to 0..1, so an enemyHealth above 1 shows a full bar, and the
		// death check fires once enemyHealth reaches 0 or less.
		life_line.fillAmount = enemyHealth;
		if (life_line.fillAmount <= 0) {
			// The LevelManager counters change before the object is destroyed, and the ragdoll
			// takes the enemy's current position and rotation.
			LevelManager.enemy -= 1;
			LevelManager.enemyPlus += 1;
			enemyDeathSound.Play ();
			Instantiate (deathRagdoll, transform.position, transform.rotation);
			Destroy (gameObject);
		}
	}


	/////////////////////////////////////////// attack animation
	void Attack(){
		patrolling.enabled = false;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll; // freeze while attack

		// move forward
		_me.rotation = Quaternion.Slerp (_me.rotation, Quaternion.LookRotation(player.position - _me.position), Time.deltaTime * 9.0f);
		_me.eulerAngles = new Vector3(0, _me.eulerAngles.y, 0);
		// Update sets localSpeed to 0 before calling this, so moveDirection is zero and only the
		// turn toward the player takes effect.
		Vector3 moveDirection = _me.TransformDirection(0, 0, localSpeed);
		GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + moveDirection * Time.deltaTime);


		// Direction 1 lays the capsule along the local Y axis.
		model.GetComponent<CapsuleCollider>().direction = 1;
		model.GetComponent<CapsuleCollider>().center = new Vector3(0.0f, 1.0f, 0.14f);

		if (model.GetComponent<Animation>().IsPlaying(attackAnim.name)) { // if animation is working
			
			Debug.Log ("1");
			// direction Raycast
			var dir = player.transform.position - transform.position;
			RaycastHit hit;


			// The ray starts at this object's pivot, and only the first collider it hits counts,
			// so anything standing between the enemy and the player blocks the blood effect.
			if (Physics.Raycast (transform.position, dir, out hit)) { // if ray working
				Debug.Log ("2");
				Debug.DrawLine (transform.position, hit.collider.transform.position, Color.red);
				if (hit.collider.tag == "Player" || hit.collider.tag == "MainCamera" || hit.collider.tag == "Animal") { // where ray land

					Debug.Log ("3");
					// isDrawBloodTexture is static and shared by every enemy, and in this class
					// only Start clears it.
					isDrawBloodTexture = true;
				}
			}

		}
	}



	/////////////////////////////////////////// attac Coroutin
	private IEnumerator AttackAnimation(){
		GetComponent<Animation>().CrossFade(attackAnim.name);
		// Health is taken before the yield, and Update starts this coroutine on every frame within
		// attackDist, so PlayerHealth.health drops by healthreduce each frame rather than once per
		// swing.
		PlayerHealth.health -= healthreduce;
		yield return new WaitForSeconds (GetComponent<Animation>()[attackAnim.name].length);
	}

	private void AttackSound(){
		// Update calls this every frame in range, so a playing sound is left to play through.
		if (!enemyAttackSound.isPlaying) {
			enemyAttackSound.Play ();
		}
	}

	void OnGUI () {
	}


	/// <summary>
	/// Plays the clip from a temporary object at the given position and removes that object after
	/// clip.length seconds; minDistance 20 keeps full volume within 20 units.
	/// </summary>
	void PlayAudioClip(AudioClip clip, Vector3 position, float volume){
		GameObject audiobject = new GameObject ("One shot audio");
		audiobject.transform.position = position;
		AudioSource audioSource = audiobject.AddComponent<AudioSource> ();
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.minDistance = 20f;
		audioSource.Play ();

		Destroy (audiobject, clip.length);

	}



	/// <summary>
	/// Takes no arguments, so it does not hide Object.Destroy(Object), which Update calls.
	/// </summary>
	void Destroy(){ // for animation
	}
}
