/*
 * Each test loads a scene for one wave, starts the spawner, steps the clock and checks the pooled
 * enemies' places, counts and stats, the kill count, or a shield's sound, targets and tween.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

// The engine's state is static, so the tests share one class and run in turn.
public class JobTests
{
	static EnemySpawnManager Spawn(int waveNum, float seconds)
	{
		EnemySpawnManager spawner = LoadScene(waveNum);
		spawner.SpawnStart();
		Run(seconds);
		return spawner;
	}

	static int Kills => PlayerInfo.Instance.killEnemyCount;

	[Fact]
	public void EnemiesAppearJustOutsideTheScreen()
	{
		// At wave 26 the pool's next enemy spawns every other frame.
		Spawn(26, 0);
		foreach (EnemyBase enemy in Enemies.Take(100))
		{
			// Two 0.02 s frames, so each pass moves on to the next spawned enemy.
			Run(0.04f);
			Vector3 p = enemy.transform.position;
			// The larger edge ratio must be 1, putting the spawn on the ±6.6667 by ±10.8333
			// rectangle just beyond the ±5.625 by ±10 view.
			Assert.Equal(1f, Math.Max(Math.Abs(p.x) / 6.6667f, Math.Abs(p.y) / 10.8333f), 3);
		}
	}

	[Fact]
	public void SpawnStartSpawnsByWaveTowardTheCenter()
	{
		EnemySpawnManager spawner = Spawn(1, 0.4f);
		Vector3 spawnedAt = Enemies[0].transform.position;
		Run(1.6f);
		Assert.Equal((5, 1.8f, 1), (ActiveEnemyCount(), Enemies[0].moveSpeed, Enemies[0].enemyHealth.hp));
		// Moving 1.8 units a second for 1.6 s, it should be 2.88 units nearer the center along a
		// straight line.
		Vector3 error = Vector3.MoveTowards(spawnedAt, Vector3.zero, 1.8f * 1.6f) - Enemies[0].transform.position;
		Assert.Equal(0, Math.Abs(error.x) + Math.Abs(error.y), 3);

		spawner.SpawnStop();
		// With the game not started, SpawnStart brings out nothing.
		GameManager.Instance.isGameStart = false;
		spawner.SpawnStart();
		Run(1f);
		Assert.Equal(0, ActiveEnemyCount());
	}

	[Fact]
	public void SpawningPausesAboveTheCapAndResumesAfterADeath()
	{
		Spawn(26, 9f);
		Enemies[0].Die();
		Run(0.1f);
		// The count returns to 151, not higher, within 0.1 s of the death.
		Assert.Equal(151, ActiveEnemyCount());
	}

	[Fact]
	public void SpawnStopRemovesEveryEnemyWithoutCountingKills()
	{
		EnemySpawnManager spawner = Spawn(4, 1f);
		int kills = Kills;
		spawner.SpawnStop();
		Run(1f);
		Assert.Equal((0, kills), (ActiveEnemyCount(), Kills));
	}

	[Fact]
	public void RemovingATrackedEnemyCountsOneKill()
	{
		EnemySpawnManager spawner = Spawn(1, 0.8f);
		int kills = Kills;
		spawner.RemoveSpawnEnemy(Enemies[0].enemyHealth);
		// A second removal of the same enemy and a removal passed false add no kills.
		spawner.RemoveSpawnEnemy(Enemies[0].enemyHealth);
		spawner.RemoveSpawnEnemy(Enemies[1].enemyHealth, false);
		Assert.Equal(kills + 1, Kills);
	}

	static EnemyBase SpawnBoss(int waveNum)
	{
		GameObject boss = null;
		Spawn(waveNum, 0).SpawnEnemyBoss(ref boss);
		return boss.GetComponent<EnemyBase>();
	}

	[Fact]
	public void SpawnEnemyBossByWave()
	{
		EnemyBase boss = SpawnBoss(4);
		Run(1f);
		// At wave 4 this is EnemyBoss with 90 HP and speed 2, and 1 s on it sits straight above
		// the center.
		Assert.Equal(("EnemyBoss", 90, 2f, "(0.00, 9.70, 0.00)"), (boss.gameObject.name, boss.enemyHealth.hp, boss.moveSpeed, boss.transform.position.ToString()));
		boss = SpawnBoss(5);
		Assert.Equal((true, 135), (boss.gameObject.name.StartsWith("EnemyEye"), boss.enemyHealth.hp));
	}

	class RecordingBarrier : BarrierObjBase
	{
		public string acted = "";

		protected override void ActionBarrier(EnemyBase enemy) => acted += enemy.gameObject.name + " ";
	}

	[Fact]
	public void ShieldGrowsFadesAndActsOnEnemies()
	{
		EnemyBase boss = SpawnBoss(4);
		var output = new StringWriter();
		// Captures the stub's console print of the shield sound.
		Console.SetOut(output);
		GameObject shield = new GameObject("Shield");
		shield.AddComponent<SpriteRenderer>();
		RecordingBarrier barrier = shield.AddComponent<RecordingBarrier>();
		Assert.Contains(AudioManager.Instance.sfxClips[0].name, output.ToString());

		Enemies[1].gameObject.tag = "Untagged";
		void Touch(EnemyBase enemy) => shield.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
		Touch(Enemies[0]);
		Touch(boss);
		Touch(Enemies[1]);
		barrier.isInfluenceBoss = true;
		Touch(boss);
		// The untagged enemy is skipped, and the boss only after isInfluenceBoss is set.
		Assert.Equal("Enemy EnemyBoss ", barrier.acted);

		Run(0.35f);
		Assert.Equal(10f, shield.transform.localScale.x);
		Run(0.35f);
		Assert.Equal(0f, shield.GetComponent<SpriteRenderer>().color.a);
		Assert.False(shield);
	}
}
