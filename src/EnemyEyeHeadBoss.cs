/// <summary>
/// An eye head boss kind, empty apart from what EnemyBase gives.
/// </summary>
public class EnemyEyeHeadBoss : EnemyBase
{
}
