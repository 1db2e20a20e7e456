using System.Collections;
using UnityEngine;

public class EnemyBase : MonoBehaviour
{
	public float moveSpeed;
	public EnemyHealth enemyHealth;

	public void MoveStart()
	{
		StartCoroutine("MoveCoroutine", false);
	}

	// Moves the way the enemy faces; the spawner turns a boss to face the planet.
	public void SpawnDirection()
	{
		StartCoroutine("MoveCoroutine", true);
	}

	public void Die()
	{
		EnemySpawnManager.Instance.RemoveSpawnEnemy(enemyHealth);
		gameObject.SetActive(false);
	}

	IEnumerator MoveCoroutine(bool isForward)
	{
		while (true)
		{
			yield return null;
			float distance = moveSpeed * Time.deltaTime;
			transform.position = isForward ? transform.position + transform.up * distance : Vector3.MoveTowards(transform.position, Vector3.zero, distance);
		}
	}
}
