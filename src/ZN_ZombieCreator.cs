/*
 * Spawns createThis[0] as a child of this object at a randomly chosen entry of positions, first
 * after about one second and then every three seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class ZN_ZombieCreator : MonoBehaviour
{
	public float CD;
	public GameObject[] createThis;
	public float rndNr;
	public GameObject[] positions;
	public GameObject Zombie;

	public ZN_ZombieCreator()
	{
		CD = 1;
	}

	public virtual void Update()
	{
		CD -= Time.deltaTime;
		if (CD < 0)
		{
			rndNr = Mathf.Ceil(UnityEngine.Random.value * positions.Length);
			rndNr = Mathf.Max(rndNr - 1, 0);
			Zombie = Instantiate(createThis[0], positions[(int)rndNr].transform.position, positions[(int)rndNr].transform.rotation);
			Zombie.transform.parent = transform;
			CD = 3;
		}
	}
}
