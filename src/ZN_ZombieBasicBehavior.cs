/*
 * Drives one zombie with a timer-based random state machine. Start spawns a randomly chosen model
 * as a child. Update counts stateChangerCD down, rolls the next zombieState from the current one
 * when the timer expires, and then each frame moves the object and cross-fades the child's clip
 * for that state. OnTriggerEnter forces the attack states when a collider tagged "barrier" is
 * entered.
 */
using System;
using UnityEngine;

[Serializable]
public class ZN_ZombieBasicBehavior : MonoBehaviour
{
	public int zombieState;
	public int newZombieState;
	/// <summary>
	/// Seconds until the next roll. Each roll resets it to 1.5 to 2.5 seconds unless a branch
	/// overrides it.
	/// </summary>
	public float stateChangerCD;
	public float rndNr;
	public BoxCollider myBoxCollider;
	public GameObject blood;
	public int HP = 3;
	public float HPCD;
	public bool check;
	public GameObject Zombie;
	public GameObject[] createThis;

	public virtual void Start()
	{
		check = false;
		stateChangerCD = 3;
		zombieState = 2;
		// Maps Random.value to an index. With 3 prefabs, 0.5 gives Ceil(1.5)=2, minus 1 is index
		// 1. Exactly 0 gives -1, which the Max clamps to 0. An empty array still gives index 0, so
		// Instantiate throws.
		rndNr = Mathf.Ceil(UnityEngine.Random.value * createThis.Length);
		rndNr = Mathf.Max(rndNr - 1, 0);
		if (!check)
		{
			Zombie = Instantiate(createThis[(int)rndNr], transform.position, transform.rotation);
			Zombie.transform.parent = transform;
			check = true;
		}
	}

	public virtual void Update()
	{
		if (HPCD > 0)
		{
			HPCD -= Time.deltaTime;
		}
		stateChangerCD -= Time.deltaTime;
		if (stateChangerCD < 0)
		{
			stateChangerCD = 1.5f + UnityEngine.Random.value;
			if (zombieState == 0)
			{
				// Roll in 0..100: below 20 stays idle, 20 to 30 shambles, above 30 walks.
				rndNr = UnityEngine.Random.value * 100;
				if (rndNr < 20)
				{
					newZombieState = 0;
				}
				if (rndNr >= 20 && rndNr <= 30)
				{
					newZombieState = 1;
				}
				if (rndNr > 30 && rndNr <= 60)
				{
					newZombieState = 2;
				}
				if (rndNr > 60 && rndNr <= 100)
				{
					newZombieState = 2;
				}
			}
			if (zombieState == 1)
			{
				rndNr = UnityEngine.Random.value * 100;
				if (rndNr < 20)
				{
					newZombieState = 0;
				}
				if (rndNr >= 20 && rndNr <= 75)
				{
					newZombieState = 1;
				}
				if (rndNr > 80 && rndNr <= 90)
				{
					newZombieState = 2;
				}
				if (rndNr > 90 && rndNr <= 100)
				{
					newZombieState = 3;
				}
				if (rndNr > 75 && rndNr <= 80)
				{
					newZombieState = 2;
				}
			}
			if (zombieState == 12)
			{
				rndNr = UnityEngine.Random.value * 100;
				if (rndNr > 0 && rndNr <= 20)
				{
					newZombieState = 2;
				}
				if (rndNr > 20 && rndNr <= 75)
				{
					newZombieState = 2;
				}
				if (rndNr > 75 && rndNr <= 100)
				{
					newZombieState = 3;
					stateChangerCD = 0.5f;
				}
			}
			if (zombieState == 2)
			{
				// From walking: below 20 idles, 20 to 60 shambles, 60 to 90 keeps walking, and
				// above 90 falls with only a 0.5 second wait.
				rndNr = UnityEngine.Random.value * 100;
				if (rndNr < 20)
				{
					newZombieState = 0;
				}
				if (rndNr >= 20 && rndNr <= 60)
				{
					newZombieState = 1;
				}
				if (rndNr > 60 && rndNr <= 80)
				{
					newZombieState = 2;
				}
				if (rndNr > 80 && rndNr <= 90)
				{
					newZombieState = 2;
				}
				if (rndNr > 90 && rndNr <= 100)
				{
					newZombieState = 3;
					stateChangerCD = 0.5f;
				}
			}
			// In the fall chain, 3 always moves to 4. State 4 picks crawl (5) or stand up (6)
			// evenly. State 5 keeps crawling about nine times in ten, and 6 returns to idle.
			if (zombieState == 3)
			{
				newZombieState = 4;
				stateChangerCD = 0.5f;
			}
			if (zombieState == 4)
			{
				rndNr = UnityEngine.Random.value * 100;
				if (rndNr >= 0 && rndNr <= 50)
				{
					newZombieState = 5;
				}
				if (rndNr > 50 && rndNr <= 100)
				{
					newZombieState = 6;
					stateChangerCD = 1;
				}
			}
			if (zombieState == 5)
			{
				rndNr = UnityEngine.Random.value * 100;
				if (rndNr >= 0 && rndNr <= 90)
				{
					newZombieState = 5;
				}
				if (rndNr > 90 && rndNr <= 100)
				{
					newZombieState = 6;
					stateChangerCD = 1;
				}
			}
			if (zombieState == 6)
			{
				newZombieState = 0;
			}
			// Re-selects itself, shrinks the collider to zero size and schedules destruction 1.3
			// seconds later, well before the 10 second cooldown ends.
			if (zombieState == 7)
			{
				newZombieState = 7;
				myBoxCollider.size = new Vector3(0, 0, 0);
				Destroy(gameObject, 1.3f);
				stateChangerCD = 10;
			}
			if (zombieState == 8)
			{
				newZombieState = 0;
			}
			if (zombieState == 9)
			{
				newZombieState = 0;
			}
			if (zombieState == 10 || zombieState == 11)
			{
				// Ceil(value*2)+9 gives 10 for values up to 0.5 and 11 above, so an attack is
				// picked at random each second. A value of exactly 0 gives 9.
				newZombieState = (int)(Mathf.Ceil(UnityEngine.Random.value * 2) + 9);
				stateChangerCD = 1;
			}
			// Takes effect in the same frame, so the checks below already use the new state.
			zombieState = newZombieState;
		}
		// Each check cross-fades only when the clip isn't already playing, so the fade isn't
		// restarted every frame.
		if (zombieState == 0 && !Zombie.GetComponent<Animation>().IsPlaying("idle"))
		{
			Zombie.GetComponent<Animation>().CrossFade("idle", 0.3f);
		}
		if (zombieState == 1)
		{
			// Moves along local forward at 1 unit per second; running moves at 3.
			transform.Translate(0, 0, 1 * Time.deltaTime);
			if (!Zombie.GetComponent<Animation>().IsPlaying("shamble"))
			{
				Zombie.GetComponent<Animation>().CrossFade("shamble", 0.3f);
			}
		}
		if (zombieState == 2)
		{
			transform.Translate(0, 0, 1 * Time.deltaTime);
			if (!Zombie.GetComponent<Animation>().IsPlaying("walk"))
			{
				Zombie.GetComponent<Animation>().CrossFade("walk", 0.3f);
			}
		}
		if (zombieState == 3 && !Zombie.GetComponent<Animation>().IsPlaying("fallToFace"))
		{
			Zombie.GetComponent<Animation>().CrossFade("fallToFace", 0.1f);
		}
		if (zombieState == 4 && !Zombie.GetComponent<Animation>().IsPlaying("beginToCrawl"))
		{
			Zombie.GetComponent<Animation>().CrossFade("beginToCrawl", 0.1f);
		}
		if (zombieState == 5)
		{
			transform.Translate(0, 0, 1 * Time.deltaTime);
			if (!Zombie.GetComponent<Animation>().IsPlaying("crawl"))
			{
				Zombie.GetComponent<Animation>().CrossFade("crawl", 0.1f);
			}
		}
		if (zombieState == 6 && !Zombie.GetComponent<Animation>().IsPlaying("standUp"))
		{
			Zombie.GetComponent<Animation>().CrossFade("standUp", 0.1f);
		}
		if (zombieState == 7 && !Zombie.GetComponent<Animation>().IsPlaying("fallBack"))
		{
			Zombie.GetComponent<Animation>().CrossFade("fallBack", 0.1f);
		}
		if (zombieState == 8 && !Zombie.GetComponent<Animation>().IsPlaying("hit1"))
		{
			Zombie.GetComponent<Animation>().CrossFade("hit1", 0.1f);
		}
		if (zombieState == 9 && !Zombie.GetComponent<Animation>().IsPlaying("hit2"))
		{
			Zombie.GetComponent<Animation>().CrossFade("hit2", 0.1f);
		}
		if (zombieState == 10 && !Zombie.GetComponent<Animation>().IsPlaying("attack1"))
		{
			Zombie.GetComponent<Animation>().CrossFade("attack1", 0.1f);
		}
		if (zombieState == 11 && !Zombie.GetComponent<Animation>().IsPlaying("attack2"))
		{
			Zombie.GetComponent<Animation>().CrossFade("attack2", 0.1f);
		}
		if (zombieState == 12)
		{
			transform.Translate(0, 0, 3 * Time.deltaTime);
			if (!Zombie.GetComponent<Animation>().IsPlaying("run"))
			{
				Zombie.GetComponent<Animation>().CrossFade("run", 0.3f);
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// The guard stops barrier contacts during state 10 from resetting it. The 0.01 second
		// cooldown makes the next Update roll straight into attack 10 or 11.
		if (other.tag == "barrier" && zombieState != 10)
		{
			Debug.Log("Barrier found");
			zombieState = 10;
			stateChangerCD = 0.01f;
		}
	}
}
