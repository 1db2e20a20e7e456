/*
 * Builds a scene of managers, a camera and a pool of inactive enemies, then drives the spawner on
 * a simulated clock in fixed 0.02 s frames. GameManager and AudioManager set their static Instance
 * in Awake as they are added, so LoadScene must run before anything reads them. Main takes the
 * wave number from its first argument and prints what spawning, a boss and a shield produce.
 */
using System.Linq;
using UnityEngine;
using static System.Console;

// The engine's part: builds the scene, then runs each job once.
public static class Program
{
	public const float Step = 0.02f;
	public static EnemyBase[] Enemies;

	public static EnemySpawnManager LoadScene(int waveNum)
	{
		// As on a scene load, the last scene's spawner goes.
		if (EnemySpawnManager.Instance) Object.Destroy(EnemySpawnManager.Instance.gameObject);
		// Size 10 over 1920 pixels gives 96 pixels per unit, so the view spans ±5.625 by ±10 world
		// units around the origin.
		Camera camera = Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
		(camera.orthographicSize, camera.pixelWidth, camera.pixelHeight) = (10, 1080, 1920);
		camera.transform.position = new Vector3(0, 0, -10);

		GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
		(gameManager.isGameStart, gameManager.WaveNum) = (true, waveNum);

		AudioManager audioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
		audioManager.gameObject.AddComponent<AudioSource>();
		audioManager.sfxClips = new[] { new AudioClip { name = "planetz_use_shield" } };

		Transform pool = new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>().transform;
		// The pool scans its children in the order they are added here, so Enemies[0] is the first
		// inactive "Enemy" it can hand out.
		Enemies = Enumerable.Range(0, 160).Select(i => AddPooled<EnemyBase>("Enemy", pool)).ToArray();
		AddPooled<EnemyBoss>("EnemyBoss", pool);
		AddPooled<EnemyEyeBoss>("EnemyEyeBoss", pool);
		AddPooled<EnemyEyeChargerBoss>("EnemyEyeChargerBoss", pool);
		AddPooled<EnemyEyeHeadBoss>("EnemyEyeHeadBoss", pool);

		return new GameObject("EnemySpawnManager").AddComponent<EnemySpawnManager>();
	}

	// An inactive enemy whose parts refer to each other, as a prefab's do.
	static T AddPooled<T>(string name, Transform pool) where T : EnemyBase, new()
	{
		GameObject obj = new GameObject(name) { tag = "Enemy" };
		// Inactive before any component is added, so each component gets Awake but no OnEnable
		// until the pool activates the object.
		obj.SetActive(false);
		obj.transform.parent = pool;
		obj.AddComponent<Collider2D>();
		T enemy = obj.AddComponent<T>();
		(enemy.enemyHealth = obj.AddComponent<EnemyHealth>()).enemy = enemy;
		return enemy;
	}

	public static void Run(float seconds)
	{
		// Rounds to the nearest frame count, so 3 s gives 150 frames even if the float quotient
		// falls just short.
		for (int i = 0; i < (int)(seconds / Step + 0.5f); i++)
		{
			Time.RunFrame(Step);
		}
	}

	/// <summary>
	/// Counts plain enemies only; bosses are not in Enemies.
	/// </summary>
	public static int ActiveEnemyCount() => Enemies.Count(enemy => enemy.gameObject.activeSelf);

	static void Main(string[] args)
	{
		EnemySpawnManager spawner = LoadScene(int.Parse(args[0]));
		spawner.SpawnStart();
		EnemyBase first = Enemies[0];
		while (!first.gameObject.activeSelf) Time.RunFrame(Step);
		Write($"SpawnStart: first at {first.transform.position}");
		Run(3f);
		WriteLine($", {ActiveEnemyCount()} enemies by {Time.time:0.##} s, speed {first.moveSpeed}, HP {first.enemyHealth.hp}");

		GameObject boss = null;
		spawner.SpawnEnemyBoss(ref boss);
		EnemyBase bossBase = boss.GetComponent<EnemyBase>();
		Run(1f);
		WriteLine($"SpawnEnemyBoss: {boss.name}, HP {bossBase.enemyHealth.hp}, speed {bossBase.moveSpeed}, at {boss.transform.position} 1 s on");

		GameObject shield = new GameObject("Shield");
		shield.AddComponent<SpriteRenderer>();
		// The renderer goes first, as the barrier's Awake and OnEnable run inside AddComponent.
		shield.AddComponent<BarrierObjBase>();
		Run(0.35f);
		Write($"Shield: scale {shield.transform.localScale.x} at 0.35 s");
		Run(0.35f);
		WriteLine($", gone at 0.7 s: {!shield}");

		first.Die();
		spawner.SpawnStop();
		WriteLine($"SpawnStop: {ActiveEnemyCount()} active; kills: {PlayerInfo.Instance.killEnemyCount}");
	}
}
