/*
 * Holds an enemy's hit points, which only SetHp changes, and its owning enemy.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
	public EnemyBase enemy;

	public int hp { get; private set; }

	public void SetHp(int hp)
	{
		this.hp = hp;
	}
}
