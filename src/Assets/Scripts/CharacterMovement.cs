/*
 * Moves a pooled character along a chain of platforms held in
 * `GamePlayController.instance.world`'s local space. Update steers on the XZ plane toward the
 * current platform or splitter target and advances along the chain on arrival. It also handles
 * death by falling, turning, and duck/jump input from Space or touch. FixedUpdate checks for
 * ground, performs queued jumps and clamps vertical speed. Speeds and the boost flag are static,
 * so every instance shares them. Enabling registers the instance in
 * `GamePlayController.character_list`, while disabling resets it for reuse, spawns death particles
 * when dead, and unregisters it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterMovement : MonoBehaviour {

	/// <summary>
	/// Vertical speed limit applied both ways at the end of each FixedUpdate, after any jump; for
	/// example a y velocity of -12 becomes -9.
	/// </summary>
	private const float max_velocity_y = 9f;
	public GameObject halo;
	public float speed = 5f, rotate_speed = 5f;
	/// <summary>
	/// `orig_speed` and `orig_rotate_speed` are the inspector values captured in Awake; a boost
	/// scales them by 1.5 and StopSpeedBoost restores them.
	/// </summary>
	private float orig_speed;
	private float orig_rotate_speed;
	/// <summary>
	/// Horizontal distance, in local units, under which the current target counts as reached.
	/// </summary>
	private float distance_check = 0.1f;
	private bool rotate_toward_target = true, can_move = true;
	/// <summary>
	/// Static, so all characters share these values; each Awake overwrites them with that
	/// instance's inspector values, and a boost from any instance changes all of them.
	/// </summary>
	private static float current_speed = 0, current_rotate_speed = 0;
	public bool left = true; // Moving in the left or right direction
	/// <summary>
	/// Static, so every character's halo is shown or hidden together.
	/// </summary>
	public static bool boosting;
	/// <summary>
	/// Starting platform used by OnEnable; OnDisable clears it, so a reused pooled object skips the
	/// snap unless this is set again.
	/// </summary>
	public Platform first;
	public Vector3 offset;
	/// <summary>
	/// Position of the current platform or splitter in world-local space plus `offset`, as returned
	/// by GetTarget.
	/// </summary>
	private Vector3 target;
	private Platform current;
	private Splitter current_splitter;
	public float jump_force = 5f;
	private bool queue_jump;
	private Rigidbody rigidbody;
	/// <summary>
	/// `jumped_in_air` true means the single air jump is spent; the ground check in FixedUpdate
	/// clears it.
	/// </summary>
	private bool jumped_in_air, touching_ground;
	public bool lock_jump;
	public Color particle_colour = Color.red;
	private Transform world_ref;
	public float ground_check_radius;
	public LayerMask ground_layer;
	/// <summary>
	/// Set by the input and jump handling here; OnDisable resets all four, and releasing the duck
	/// input also clears `JustDuck`.
	/// </summary>
	public bool JustJump, JustDuck, JustDoubleJump, held;
	private float timeLeft;
	public bool rotate = true;
	private Quaternion original_rotation;
	public AudioClip jumpS, deathS, gameOverS;
	private RaycastHit hit;
	private CapsuleCollider duck_collider;
	private SphereCollider stand_collider;
	private Vector2 original_touch_pos;
	private Vector2 last_touch_pos;
	private bool touching, init_spawned;
	public bool dead;
	private Vector3 target_forward;
	private Vector3 target_pos;

	/// <summary>
	/// The capsule is the ducking collider and the sphere the standing one; Update and OnDisable
	/// switch between them.
	/// </summary>
	private void Awake() {
		original_rotation = transform.rotation;
		rigidbody = GetComponent<Rigidbody>();
		duck_collider = GetComponent<CapsuleCollider> ();
		stand_collider = GetComponent<SphereCollider> ();
		orig_speed = speed;
		orig_rotate_speed = rotate_speed;
		current_speed = speed;
		current_rotate_speed = rotate_speed;
	}

	private void OnEnable() {
		world_ref = GamePlayController.instance.world;
		// Parenting to the world keeps `transform.localPosition` in the same space as GetTarget's
		// results.
		transform.parent = world_ref;
		dead = false;
		if (GamePlayController.current_state == GamePlayController.State.GAMESTART || GamePlayController.current_state == GamePlayController.State.GAMECONTINUE) {
			can_move = false;
			// In start or continue states movement stays frozen for 2 seconds until UnlockMove.
			Invoke ("UnlockMove", 2f);
		}
		// Snaps to the first platform and, if it links onward, faces the next platform.
		if(first != null) {
			lock_jump = false;
			current = first;
			target = GetTarget (current.transform);
			transform.localPosition = target;
			if (current.connected_platform) {
				Vector3 temp = GetTarget(current.connected_platform.transform);
				// Levelling the look point with the character means LookAt only turns it around
				// the vertical axis.
				temp.y = transform.localPosition.y;
				transform.LookAt(temp);
			}
		}
		GamePlayController.character_list.Add (this);
	}

	private void OnDisable() {
		current = null;
		current_splitter = null;
		target = Vector3.zero;
		queue_jump = false;
		// Starting with the air jump marked as spent means no air jump is possible until the first
		// ground contact.
		jumped_in_air = true;
		touching_ground = false;
		rotate_toward_target = true;
		rigidbody.velocity = Vector3.zero;
		first = null;
		JustJump = false;
		JustDuck = false;
		JustDoubleJump = false;
		held = false;
		timeLeft = 0f;
		left = true;
		duck_collider.enabled = false;
		stand_collider.enabled = true;
		// `dead` is set only by the spike and fall checks, so the tinted burst appears on death
		// and not when HitSplitter disables this character.
		if (dead) {
			GameObject temp = GamePlayController.instance.GetObjectFromPool ("DeathParticleSystem");
			if (temp) {
				temp.transform.position = transform.position;
				temp.transform.SetParent (transform.parent);
				temp.GetComponent<DisableParticlesAtEnd> ().SetColours (particle_colour);
				temp.SetActive (true);
			}
		}
		dead = false;
		GamePlayController.character_list.Remove (this);
	}

	private void UnlockMove() {
		can_move = true;
		// Zeroing velocity drops any fall that built up while the character was held in place.
		ScoreManager.start_score = true;
		rigidbody.velocity = Vector3.zero;
	}

	/// <summary>
	/// HitSplitter calls this on an inactive pooled copy before activating it; GetTarget relies on
	/// `world_ref` from an earlier OnEnable.
	/// </summary>
	public void SetCurrentAndPos(Platform current_in, Vector3 pos) {
		current = current_in;
		target = GetTarget (current.transform);
		transform.localPosition = pos + offset;
	}

	private void Update() {
		if(GamePlayController.current_state == GamePlayController.State.GAMESTARTFIRST) {
			can_move = false;
			// Freezes movement and schedules UnlockMove one second later.
			Invoke ("UnlockMove", 1f);
		}
		if (GamePlayController.current_state == GamePlayController.State.GAME) {
			if (boosting) {
				halo.SetActive (true);
			} else {
				halo.SetActive (false);
			}

			// When the world parent has moved, platform positions in its local space change, so
			// the target is recomputed; a splitter target overrides the platform because it is
			// checked second.
			if (transform.parent.hasChanged) {
				if (current != null) {
					target = GetTarget (current.transform);
				}
				if (current_splitter != null) {
					target = GetTarget (current_splitter.transform);
				}
			}

			if (GamePlayController.instance.map_segment_controller.map_segments [0] != null) {
				// Dies once it falls more than 2 units below the first map segment while movement
				// is unlocked; with the segment at y 0, a character at y -2.5 dies.
				if (transform.localPosition.y < GamePlayController.instance.map_segment_controller.map_segments [0].transform.localPosition.y - 2f && can_move) {
					SoundManager.instance.PlayDeath (deathS);
					dead = true;
					// Returning right after deactivation skips the rest of the frame for a
					// character that has already been disabled.
					this.gameObject.SetActive (false);
					return;
				}
			}
			// On arrival the character moves to the linked platform if there is one, otherwise to
			// the linked splitter, and stops turning toward the target. With neither link the
			// target stays put and the character waits there.
			if (DistanceOnXZPlane(transform.localPosition, target) < distance_check && can_move) {
				if (current.connected_platform != null) {
					current = current.connected_platform;
					target = GetTarget(current.transform);
					rotate_toward_target = true;
				} else if(current.connected_splitter != null) {
					current_splitter = current.connected_splitter;
					target = GetTarget(current_splitter.transform);
					rotate_toward_target = false;
				}
			}

			// With `rotate` off, it turns toward the current platform at `current_rotate_speed`
			// degrees per second. With `rotate` on, it spins about Y until an air jump, then snaps
			// to face the platform. The zero check skips a look direction of length zero when the
			// character already stands on the target.
			if (rotate_toward_target && !rotate) {
				target_forward = GetTarget (current.transform) - transform.localPosition;
				target_forward.y = 0f;
				if (target_forward != Vector3.zero) {
					transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation (target_forward), Time.deltaTime * current_rotate_speed );
				}
			} else if (rotate) {
				if (!jumped_in_air) {
					transform.Rotate (Vector3.up * (current_rotate_speed * Time.deltaTime));
				} else {
					target_forward = GetTarget (current.transform) - transform.localPosition;
					target_forward.y = 0f;
					transform.rotation = Quaternion.LookRotation (target_forward);
				}
			}

			if (can_move) {
				// Remove height component from target
				target_pos = new Vector3(target.x, transform.localPosition.y, target.z);

				// `left` comes from the sign of the remaining z offset; a target at z 3 seen from
				// z 5 gives -2, so `left` is false.
				if ((target_pos - transform.localPosition).z < 0f) {
					left = false;
				} else {
					left = true;
				}

				// MoveTowards advances at most `current_speed * deltaTime` and never overshoots
				// the target.
				transform.localPosition = Vector3.MoveTowards (transform.localPosition, target_pos, current_speed * Time.deltaTime);
			} else {
				rotate_toward_target = false;
				// While frozen, the character is held at a fixed 60° yaw on the position of
				// `first`'s parent plus `offset`.
				transform.rotation = Quaternion.Euler (new Vector3 (0f, 60f, 0f));
				transform.localPosition = GetTarget (first.transform.parent);
			}

			// Button controls
            if (can_move) {
				// Holding Space keeps the ducking collider active. Releasing it queues a jump that
				// FixedUpdate consumes, so the jump comes on release and not on press.
				if (Input.GetKey (KeyCode.Space)) {
					JustDuck = true;
					held = true;
					duck_collider.enabled = true;
					stand_collider.enabled = false;
				}
			
				if (Input.GetKeyUp (KeyCode.Space)) {
					queue_jump = true;
					duck_collider.enabled = false;
					stand_collider.enabled = true;
					JustDuck = false;
				}

				if(Input.GetKeyDown(KeyCode.P)) {
					PickUpManager.instance.AddGems(112);
				}
			
				// Any touch ducks; when the touch ends that frame, a jump is queued and the
				// standing collider returns.
				if (Input.touchCount > 0) {
					Touch touch = Input.touches [0];
					JustDuck = true;
					held = true;
					duck_collider.enabled = true;
					stand_collider.enabled = false;

					if (touch.phase == TouchPhase.Ended) {
						queue_jump = true;
						duck_collider.enabled = false;
						stand_collider.enabled = true;
						JustDuck = false;
					}
				}
			}
        }
	}

	private void FixedUpdate() {
		// The ground check is a sphere of `ground_check_radius` at the character's position,
		// tested against `ground_layer`.
		if (Physics.CheckSphere(transform.position, ground_check_radius, ground_layer)) {
			if (jumped_in_air) {
				jumped_in_air = false;
			}
			touching_ground = true;
		} else {
			touching_ground = false;
		}

		if (queue_jump) {
			// The request is cleared first, so a jump asked for while airborne with the air jump
			// spent is dropped, not kept for landing.
			queue_jump = false;
			if (touching_ground) {
				JustJump = true;
				Jump();
				SoundManager.instance.PlayPlayerSingle (jumpS,false);
			} else if (!jumped_in_air) {
				Jump ();
				JustDoubleJump = true;
				jumped_in_air = true;
				SoundManager.instance.PlayPlayerSingle (jumpS,false);
			}
		}
		//Apply a constraint and limit the velocity
		if (rigidbody.velocity.y > max_velocity_y) {
			Vector3 vel = rigidbody.velocity;
			vel.y = max_velocity_y;
			rigidbody.velocity = vel;
		} else if (rigidbody.velocity.y < -(max_velocity_y)) {
			Vector3 vel = rigidbody.velocity;
			vel.y = -(max_velocity_y);
			rigidbody.velocity = vel;
		}
	}
	


	/// <summary>
	/// Replaces this character with two pooled copies of the current model. Both start at the
	/// splitter's position and each heads for one of its two platforms; an unlisted model falls
	/// back to Cube. The parameter hides the field of the same name, which stays unchanged here.
	/// </summary>
	public void HitSplitter(Splitter current_splitter) {
		GameObject temp_1, temp_2;
		switch (GamePlayController.model) {
		case GamePlayController.Model.SPACEHOPPER:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("SpaceHopper");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("SpaceHopper");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		case GamePlayController.Model.GHOST:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("Ghost");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("Ghost");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		case GamePlayController.Model.MUSHROOM:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("Mushroom");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("Mushroom");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		case GamePlayController.Model.PEARL:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("Pearl");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("Pearl");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		case GamePlayController.Model.JELLY:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("Jelly");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("Jelly");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		case GamePlayController.Model.DUCK:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("Duck");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("Duck");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		case GamePlayController.Model.SWEET:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("Sweet");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("Sweet");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		case GamePlayController.Model.CUBE:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("Cube");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("Cube");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		default:
			temp_1 = GamePlayController.instance.GetObjectFromPool ("Cube");
			temp_1.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_1, current_splitter.transform.position);
			temp_1.SetActive (true);
			temp_2 = GamePlayController.instance.GetObjectFromPool ("Cube");
			temp_2.GetComponent<CharacterMovement> ().
			SetCurrentAndPos (current_splitter.connected_platform_2, current_splitter.transform.position);
			temp_2.SetActive (true);
			break;
		}
		// Deactivating without setting `dead` removes this character from the list without playing
		// death particles.
		this.gameObject.SetActive (false);

	}
	private void OnCollisionEnter(Collision collision) {
		// Touching anything tagged Spikes kills the character even while movement is frozen.
		if (collision.gameObject.tag == "Spikes") {
			SoundManager.instance.PlayDeath (deathS);
			dead = true;
			this.gameObject.SetActive (false);
		}
	}
	private void Jump() {
		// VelocityChange adds `jump_force` straight to velocity regardless of mass; 5 is added to
		// y, and FixedUpdate then caps the result at 9.
		rigidbody.AddForce(Vector3.up * jump_force, ForceMode.VelocityChange);
	}

	// X and Z distances
	private float DistanceOnXZPlane(Vector3 a, Vector3 b) {
		// Height is ignored so that jumping does not affect arrival; (0,3,0) to (3,0,4) gives 5.
		float dx = a.x - b.x;
		float dz = a.z - b.z;
		return Mathf.Sqrt (dx * dx + dz * dz);
	}

	// Return target position relative to the world, plus the offset
	private Vector3 GetTarget(Transform obj) {
		// Converts the world position into `world_ref`'s local space, the parent space of
		// `transform.localPosition`, then adds `offset`.
		return world_ref.InverseTransformPoint(obj.position) + offset;
	}

	public void StartSpeedBoost() {
		// A speed of 5 becomes 7.5, based on this instance's original values but written to the
		// shared statics.
		current_speed = orig_speed * 1.5f;
		current_rotate_speed = orig_rotate_speed * 1.5f;
		boosting = true;
		Debug.Log ("BOOST");
		GamePlayController.instance.StartSpeedBoost ();
	}

	public void StopSpeedBoost() {
		boosting = false;
		// Restores the shared speeds from this instance's original values.
		current_speed = orig_speed;
		current_rotate_speed = orig_rotate_speed;
	}
}
