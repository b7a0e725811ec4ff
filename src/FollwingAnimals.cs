/*
 * Makes an animal follow the player and later walk to a "Mother" trigger. Start targets the
 * player, copies the player's base speed and registers the animal on the radar. It also starts a
 * once-a-second check that sets speed and the Move flag from the squared distance. FixedUpdate
 * turns the animal toward its target around the vertical axis and moves it forward by move_speed.
 * The first Mother trigger switches the target and replaces the range check with cr_Check, which
 * completes the mission three seconds after the animal gets close.
 */
using UnityEngine;
using System.Collections;

	public class FollwingAnimals : MonoBehaviour {

		public float move_speed;
		/// <summary>
		/// Squared-distance threshold: 16 means the animal starts moving once it is more than 4
		/// units from its target.
		/// </summary>
		public float Sqr_Range = 16.0f;
		/// <summary>
		/// Scales both the turn rate in FixedUpdate and the arrival distance in cr_Check.
		/// </summary>
		public float rotation_speed = 2.0f;

		public bool out_of_range_ = false;
		/// <summary>
		/// Setting this also writes the Animator's Move flag, so the stored state and the animation
		/// change together.
		/// </summary>
		public bool out_of_range
		{
			get
			{
				return out_of_range_;
			}
			set
			{
				out_of_range_ = value;
				anim.SetBool("Move", out_of_range_);
			}
		}
		public float distance;

		private Transform myTransform;
		/// <summary>
		/// Looks up the Transform on first access and caches it in myTransform.
		/// </summary>
		public Transform MyTransform
		{
			get
			{
				if(myTransform==null)
				{
					myTransform = GetComponent<Transform>();
				}
				return myTransform;
			}
		}

		public Animator anim;

		public Transform target;
		private Quaternion target_rotation;

		public bool TofindMother = false;
		/// <summary>
		/// Held so OnTriggerEnter can stop the one-second polling when the animal switches to the
		/// mother.
		/// </summary>
		private Coroutine check_range;

		void Start () {
			target = MainConroller.Instance.player.transform;	
			check_range = StartCoroutine(cr_CheckRange());
			move_speed = MainConroller.Instance.player.base_speed;
			MainConroller.Instance.radar.AddToRadar(MyTransform);
		}

		/// <summary>
		/// Compares squared distances to avoid a square root. At 5 units apart the value is 25,
		/// above 16, so the animal moves at the player's base speed. At 3 units (9) it gets speed
		/// 0.
		/// </summary>
		System.Collections.IEnumerator cr_CheckRange()
		{
			WaitForSeconds wfs = new WaitForSeconds(1);
			while (true)
			{
				yield return wfs;
				if(!TofindMother)
				{
					// Reads the myTransform field directly, not through MyTransform. Start fills
					// that field through MyTransform when it calls AddToRadar, before the first
					// one-second wait ends.
					distance = Vector3.SqrMagnitude(target.position - myTransform.position);
					anim.SetBool("Move", distance > Sqr_Range);
                    if (distance > Sqr_Range)
                    {
                        out_of_range = true;
                        move_speed = MainConroller.Instance.player.base_speed;
                    }
                    else
                    {
                        out_of_range = false;
                        move_speed = 0;
                    }
				}
			}
		}

		void FixedUpdate () {

            if (out_of_range) anim.SetBool("InterractRange", false);
            else anim.SetBool("InterractRange", true);

            // Only the yaw of the look rotation is kept, so the animal turns without tilting up or
            // down. The slerp step is fixedDeltaTime * rotation_speed (0.02 * 2 = 0.04 at Unity's
            // default physics rate), easing the turn a fraction each step. The blended result is
            // then flattened to yaw once more.
            target_rotation = Quaternion.LookRotation(target.position - MyTransform.position);
            target_rotation = Quaternion.Euler(0,  target_rotation.eulerAngles.y, 0);
            MyTransform.rotation = Quaternion.Slerp(MyTransform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);
            MyTransform.rotation = Quaternion.Euler(0, MyTransform.eulerAngles.y, 0);

            // Translate works in local space by default, so this moves the animal along its own
            // facing. A move_speed of 0 leaves it in place.
            MyTransform.Translate(0, 0, move_speed * Time.fixedDeltaTime);

		}

		void OnTriggerEnter(Collider coll)
		{
			// The TofindMother check means only the first Mother trigger is handled; later ones
			// are ignored.
			if(coll.gameObject.CompareTag("Mother") && !TofindMother)
			{
				TofindMother = true;
				target = coll.transform;
				StopCoroutine(check_range);
				StartCoroutine(cr_Check());
			}
		}

		void OnCollisionStay(Collision coll)
		{
			if(coll.gameObject.CompareTag("Player"))
			{
			}
		}

		System.Collections.IEnumerator cr_Check()
		{
			Debug.Log("Check");
			anim.SetBool("Move",true);
			// Waits frame by frame until the squared distance reaches (move_speed /
			// rotation_speed)^2 + 1. With move_speed 5 and rotation_speed 2 that is 7.25, about
			// 2.7 units. Completion is then scheduled by name three seconds later.
			while (Vector3.SqrMagnitude(target.position - transform.position) > (move_speed / rotation_speed) * (move_speed / rotation_speed) + 1)
			{
				Debug.Log("Checking");
				yield return null;
			}	
			yield return null;
			Invoke("inv_Complete", 3f);
		}
		/// <summary>
		/// Called through Invoke; reports the mission as complete to the task controller.
		/// </summary>
		void inv_Complete()
		{
			Debug.Log("inv_Complete");
			MainConroller.Instance.task_controller.CompleteMission();
		}
	}
