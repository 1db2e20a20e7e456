/*
 * Spawns pooled enemies from a ring of points just outside the camera view, sets their speed and
 * spawn rate by wave number, and keeps the live ones in a set. Awake builds the spawn points and
 * subscribes the achievement check to the kill event. SpawnStart runs a spawn loop until SpawnStop
 * ends it and kills every tracked enemy. RemoveSpawnEnemy untracks an enemy and, for kills, raises
 * EnemyKillAction. SpawnEnemyBoss chooses a boss type from the wave number and sets its speed and
 * hp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour
{
	public static EnemySpawnManager Instance;

	/// <summary>
	/// Raised once for each tracked enemy removed as a kill.
	/// </summary>
	public System.Action EnemyKillAction;
	/// <summary>
	/// World spawn points, 120 of them, filled once in Awake.
	/// </summary>
	List<Vector3> randomPos = new List<Vector3>();
	/// <summary>
	/// Live spawned enemies; its count throttles the spawn loop.
	/// </summary>
	HashSet<EnemyHealth> enemyHealthSet = new HashSet<EnemyHealth>();
	/// <summary>
	/// Holds the enemies to kill, so the set can be cleared before any Die call runs.
	/// </summary>
	List<EnemyHealth> reserveRemoveList = new List<EnemyHealth>();

	private void Awake()
	{
		Instance = this;

		Camera cam = Camera.main;
		// Steps of 3 degrees give 120 points on a radius-18 circle; the +90 puts angle 0 at (0,
		// 18), the top.
		for (int i = 0; i < 360; i += 3)
		{
			Vector3 v = new Vector3(Mathf.Cos((i + 90f) * Mathf.Deg2Rad), Mathf.Sin((i + 90) * Mathf.Deg2Rad), 0);
			v *= 18f;
			Vector3 s = cam.WorldToScreenPoint(v);
			// Off-screen coordinates are pushed out to a fixed margin (100 px sideways, 80 px
			// vertically), e.g. x = -30 becomes -100; on-screen coordinates are left as they are.
			if (s.x < 0f)
			{
				s.x = -100f;
			}
			else if (s.x > cam.pixelWidth)
			{
				s.x = cam.pixelWidth + 100;
			}

			if (s.y < 0)
			{
				s.y = -80;
			}
			else if (s.y > cam.pixelHeight)
			{
				s.y = cam.pixelHeight + 80;
			}

			randomPos.Add(cam.ScreenToWorldPoint(s));
		}

		// PlayerInfo.Instance must already exist when this Awake runs.
		EnemyKillAction += PlayerInfo.Instance.AchievementDataKillEnemyCheck;
	}

	public void SpawnStart()
	{
		StartCoroutine("EnemySpawnStartCoroutine");
	}

	public void SpawnStop()
	{
		// Stopping by name only halts a coroutine that was started by name, as SpawnStart does.
		StopCoroutine("EnemySpawnStartCoroutine");
		AllEnemyKill();
	}

	IEnumerator EnemySpawnStartCoroutine()
	{
		// Returns at once if the game has not started, so the loop never begins.
		if (!GameManager.Instance.isGameStart) yield break;

		int limitSpawnCount = 150;
		float moveSpeed = 2f;
		float spawnIntervalTime = 0.15f;

		// Wave tiers, e.g. wave 4 falls to the < 5 branch: one spawn every 0.3 s at speed 2.
		if (GameManager.Instance.WaveNum <= 1)
		{
			spawnIntervalTime = 0.4f;			moveSpeed = 1.8f;
		}
		else if (GameManager.Instance.WaveNum <= 2)
		{
			spawnIntervalTime = 0.4f; 			moveSpeed = 1.85f;
		}
		else if (GameManager.Instance.WaveNum <= 3)
		{
			spawnIntervalTime = 0.3f; moveSpeed = 1.9f;
		}
		else if (GameManager.Instance.WaveNum < 5)
		{
			spawnIntervalTime = 0.3f;
			moveSpeed = 2f;
		}
		else if (GameManager.Instance.WaveNum <= 10)
		{
			spawnIntervalTime = 0.2f;
			moveSpeed = 2.5f;
		}
		else if (GameManager.Instance.WaveNum <= 12)
		{
			spawnIntervalTime = 0.18f;
			moveSpeed = 2.9f;
		}
		else if (GameManager.Instance.WaveNum <= 14)
		{
			spawnIntervalTime = 0.1f;
			moveSpeed = 3.1f;
		}
		else if (GameManager.Instance.WaveNum <= 17)
		{
			spawnIntervalTime = 0.06f;
			moveSpeed = 3.3f;
		}
		else if (GameManager.Instance.WaveNum <= 25)
		{
			spawnIntervalTime = 0.05f;
			moveSpeed = 3.6f;
		}
		else
		{
			spawnIntervalTime = 0.03f;
			moveSpeed = 4f;
		}

		// Built once, so a new wave's interval takes effect only when the coroutine restarts.
		WaitForSeconds wait = new WaitForSeconds(spawnIntervalTime);

		while (true)
		{
			yield return wait;

			int rand = UnityEngine.Random.Range(0, randomPos.Count);
			GameObject newobj;

			// If the pool returns no object, this tick spawns nothing.
			if (ObjectPoolManager.TryGetNextObject("Enemy", randomPos[rand], Quaternion.identity, out newobj))
			{
				newobj.transform.localScale = Vector3.one;

				EnemyBase enemyBase = newobj.GetComponent<EnemyBase>();
				enemyBase.moveSpeed = moveSpeed;
				enemyBase.MoveStart();

				EnemyHealth enemyHealth = newobj.GetComponent<EnemyHealth>();
				enemyHealth.SetHp(1);
				AddSpawnEnemy(enemyHealth);
			}
			// The check passes at 150, so the count can reach 151 before spawning pauses.
			yield return new WaitUntil(() => enemyHealthSet.Count <= limitSpawnCount);
		}
	}

	void AddSpawnEnemy(EnemyHealth eh)
	{
		if (!enemyHealthSet.Contains(eh))
		{
			enemyHealthSet.Add(eh);
		}
	}

	/// <summary>
	/// Untracked enemies are ignored, so a second removal of the same enemy never fires the kill
	/// event; isKill false removes without firing it.
	/// </summary>
	public void RemoveSpawnEnemy(EnemyHealth eh, bool isKill = true)
	{
		if (enemyHealthSet.Contains(eh))
		{
			enemyHealthSet.Remove(eh);
			if (isKill) EnemyKillAction?.Invoke();
		}
	}

	public void SpawnEnemyBoss(ref GameObject bossObj)
	{
		string spawnEnemyName = string.Empty;

		float moveSpeed = 1.7f;
		// Boss speed tiers; every wave above 17 uses 2.8.
		if (GameManager.Instance.WaveNum <= 1)
		{
			moveSpeed = 1.7f;
		}
		else if (GameManager.Instance.WaveNum <= 2)
		{
			moveSpeed = 1.8f;
		}
		else if (GameManager.Instance.WaveNum <= 3)
		{
			moveSpeed = 1.9f;
		}
		else if (GameManager.Instance.WaveNum <= 5)
		{
			moveSpeed = 2f;
		}
		else if (GameManager.Instance.WaveNum <= 10)
		{
			moveSpeed = 2.2f;
		}
		else if (GameManager.Instance.WaveNum <= 12)
		{
			moveSpeed = 2.3f;
		}
		else if (GameManager.Instance.WaveNum <= 14)
		{
			moveSpeed = 2.4f;
		}
		else if (GameManager.Instance.WaveNum <= 17)
		{
			moveSpeed = 2.5f;
		}
		else
		{
			moveSpeed = 2.8f;
		}

		//보스 스텟세팅
		#region
		bool IsEyeBoss = false;
		// Every fifth wave picks an eye boss: rand 1–33, 34–66 and 67–100 give weights of 33, 33
		// and 34 percent.
		if (GameManager.Instance.WaveNum % 5 == 0)
		{
			IsEyeBoss = true;

			int rand = UnityEngine.Random.Range(1, 101);
			if (rand <= 33)
			{
				spawnEnemyName = "EnemyEyeBoss";
			}
			else if (rand <= 66)
			{
				spawnEnemyName = "EnemyEyeChargerBoss";
			}
			else
			{
				spawnEnemyName = "EnemyEyeHeadBoss";
			}
		}
		else
		{
			spawnEnemyName = "EnemyBoss";
		}
		#endregion

		// Boss appears at top center, rotated 180 degrees.
		ObjectPoolManager.TryGetNextObject(spawnEnemyName, new Vector3(0, 11.7f, 0), Quaternion.Euler(0, 0, 180), out bossObj);
		
		EnemyBase base_object = bossObj.GetComponent<EnemyBase>();
		if (base_object)
		{
			base_object.moveSpeed = moveSpeed;
		}

		if (base_object is EnemyBoss)
		{
			var classBoss = base_object as EnemyBoss;

			classBoss.SpawnDirection();
			// E.g. wave 3 gives 3 * 20 + 10 = 70 hp; eye bosses use 25 per wave, so wave 5 gives
			// 135.
			classBoss.enemyHealth.SetHp(GameManager.Instance.WaveNum * 20 + 10);
		}
		else if (base_object is EnemyEyeBoss)
		{
			var classBoss = base_object as EnemyEyeBoss;

			classBoss.SpawnDirection();
			classBoss.enemyHealth.SetHp(GameManager.Instance.WaveNum * 25 + 10);
		}
		else if (base_object is EnemyEyeChargerBoss)
		{
			var classBoss = base_object as EnemyEyeChargerBoss;

			classBoss.SpawnDirection();
			classBoss.enemyHealth.SetHp(GameManager.Instance.WaveNum * 25 + 10);
		}
		else if (base_object is EnemyEyeHeadBoss)
		{
			var classBoss = base_object as EnemyEyeHeadBoss;

			classBoss.SpawnDirection();
			classBoss.enemyHealth.SetHp(GameManager.Instance.WaveNum * 25 + 10);
		}
	}

	public void AllEnemyKill()
	{
		foreach (EnemyHealth el in enemyHealthSet)
		{
			if (el != null) reserveRemoveList.Add(el);
		}

		// Cleared before Die runs, so the enemies are no longer tracked when they die.
		enemyHealthSet.Clear();

		for (int i = 0; i < reserveRemoveList.Count; i++)
		{
			reserveRemoveList[i].enemy.Die();
		}
		reserveRemoveList.Clear();
	}
}
