/*
 * Chase-and-attack enemy that steers toward the player within ActivationDistance and attacks
 * inside attackDist. While in range it both sets a NavMeshAgent destination and moves its
 * Rigidbody toward the player. It does not lower the player's health; instead, a raycast that hits
 * the player during the attack animation drains life_line. Awake needs model1 to hold an Animation
 * component with the death clip, and the move, attack and idle clips must also be present.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Animal_attack1 : MonoBehaviour {

	public UnityEngine.AI.NavMeshAgent agent;
	/// <summary>
	/// Static, and every Awake resets it to 100, so all instances share one value.
	/// </summary>
	public static float enemyHealth = 0;
	public float healthreduce;
	public Transform player;
	public AnimationClip moveAnim;
	public AnimationClip attackAnim;
	public AnimationClip idleAnim;
	public float attackDist = 20.0f;
	public int ActivationDistance = 30;
	public Transform model1;
	[HideInInspector]
	public Transform model;
	private Transform _me;
	public Transform animalForDist;
	public AnimationClip death;
	public Transform playerForDist;
	public float localSpeed = 5.0f;
	private float tempspeed;
	public static bool isDrawBloodTexture;
	public static bool isEnemyHitDown;
	public GameObject EnemyDestroy;
	[HideInInspector]
	public Image life_line;
	public float healthbar;
	public AnimationClip deathAnim;


	void Awake(){
		model = gameObject.transform;
		model1.GetComponent<Animation> () [deathAnim.name].wrapMode = WrapMode.ClampForever;
		enemyHealth = 100;
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		isDrawBloodTexture = false;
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
		if (Vector3.Distance (playerForDist.position, animalForDist.position) <= ActivationDistance) {
			// The destination is refreshed every frame in range, so the agent follows a moving
			// player.
			agent.SetDestination (player.position);
			if (Vector3.Distance (_me.position, player.position) > attackDist && !isEnemyHitDown) {
				GetComponent<Rigidbody>().useGravity = true;

				model.GetComponent<Animation>().Stop(attackAnim.name); // stop attack animation
				localSpeed = tempspeed; // move next to enemy

				// move forward
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				_me.rotation = Quaternion.Slerp (_me.rotation, Quaternion.LookRotation(player.position - _me.position), Time.deltaTime * 9.0f);
				_me.eulerAngles = new Vector3(0, _me.eulerAngles.y, 0);
				Vector3 moveDirection = _me.TransformDirection(0, 0, localSpeed);

				GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + moveDirection * Time.deltaTime);
				model.GetComponent<Animation> ().Play (moveAnim.name);

			} else if (Vector3.Distance (_me.position, player.position) <= attackDist) {
				localSpeed = 0; // attack to the enemy
				StartCoroutine (AttackAnimation());
				Attack();
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll; // freeze while attack

			} else { // stop
				model.GetComponent<Animation> () [attackAnim.name].layer = -1;
				localSpeed = tempspeed;

			}
		} 

		// The else part runs on every in-range frame after the chase branch, so constraints set to
		// None there end each such frame as FreezeAll.
		if (Vector3.Distance (playerForDist.position, animalForDist.position) > ActivationDistance) {
			// Out of range, the move animation plays even though nothing here moves the enemy.
			model.GetComponent<Animation> ().Stop (attackAnim.name);
			model.GetComponent<Animation> ().Play (moveAnim.name);

		} else {
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll; // freeze while idle
		}
	}

	void Attack(){

		// move forward
		_me.rotation = Quaternion.Slerp (_me.rotation, Quaternion.LookRotation(player.position - _me.position), Time.deltaTime * 9.0f);
		_me.eulerAngles = new Vector3(0, _me.eulerAngles.y, 0);
		// localSpeed is 0 whenever Update calls this, so only the rotation toward the player
		// changes.
		Vector3 moveDirection = _me.TransformDirection(0, 0, localSpeed);
		GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + moveDirection * Time.deltaTime);


		model.GetComponent<CapsuleCollider>().direction = 1;
		model.GetComponent<CapsuleCollider>().center = new Vector3(0.0f, 1.0f, 0.14f);

		if (model.GetComponent<Animation>().IsPlaying(attackAnim.name)) { // if animation is working
			// direction Raycast
			var dir = player.transform.position - transform.position;

			RaycastHit hit;


			if (Physics.Raycast (transform.position, dir, out hit)) { // if ray working
				Debug.DrawLine (transform.position, hit.collider.transform.position, Color.red);
				if (hit.collider.tag == "Player" || hit.collider.tag == "MainCamera" || hit.collider.tag == "Animal") { // where ray land

					// A drain of 0.001 per hit frame empties a full bar of 1 in 1000 frames, about
					// 17 seconds at 60 frames per second.
					life_line.fillAmount -= 0.001f; // blood texture

					isDrawBloodTexture = true;
				}
			}

		}
	}
		


	private IEnumerator AttackAnimation(){
		GetComponent<Animation>().CrossFade(attackAnim.name);
			// The coroutine waits one clip length after the crossfade, and Update starts a new one
			// on every frame within attackDist.
			yield return new WaitForSeconds (GetComponent<Animation>()[attackAnim.name].length);

	}

	void OnGUI () {
	}


	void PlayAudioClip(AudioClip clip, Vector3 position, float volume){
		GameObject audiobject = new GameObject ("One shot audio");
		audiobject.transform.position = position;
		AudioSource audioSource = audiobject.AddComponent<AudioSource> ();
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.minDistance = 20f;
		audioSource.Play ();
		// The clip plays twice: once from the temporary object at the given volume, and once
		// through PlayOneShot at volume scale 2 on this object's own AudioSource, which must
		// exist.
		GetComponent<AudioSource>().PlayOneShot(clip, 2f);
		Destroy (audiobject, clip.length);

	}



	/// <summary>
	/// Destroys the EnemyDestroy object rather than this one; being parameterless, it does not hide
	/// Object.Destroy(Object).
	/// </summary>
	void Destroy(){ // for animation
		Destroy (EnemyDestroy);

	}
}
