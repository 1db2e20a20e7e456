/*
 * Publishes itself as Instance on Awake, with the game-start flag and wave number.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public bool isGameStart;
	public int WaveNum;

	void Awake()
	{
		Instance = this;
	}
}
