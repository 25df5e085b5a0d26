/*
 * Caches the scene object named Player and the Enemy_Controller of the assigned Enemy when it
 * starts.
 */
using UnityEngine;

public class EnemyBodyCollision : MonoBehaviour
{
	public GameObject Enemy;
	public GameObject Player;
	public Enemy_Controller EC;
	public int Health;
	
	void Start() 
    {
		Player = GameObject.Find("Player");
		EC = Enemy.GetComponent<Enemy_Controller>();
	}

	void Update()
	{
	}
}
