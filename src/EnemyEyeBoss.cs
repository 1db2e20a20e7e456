/// <summary>
/// An eye boss kind with no members beyond those of EnemyBase.
/// </summary>
public class EnemyEyeBoss : EnemyBase
{
}
