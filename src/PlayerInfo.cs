/// <summary>
/// Shared player record whose kill count AchievementDataKillEnemyCheck raises by one.
/// </summary>
public class PlayerInfo
{
	public static PlayerInfo Instance = new PlayerInfo();

	public int killEnemyCount;

	public void AchievementDataKillEnemyCheck()
	{
		killEnemyCount++;
	}
}
