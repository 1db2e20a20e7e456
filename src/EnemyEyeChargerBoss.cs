/// <summary>
/// An eye charger boss kind that adds nothing to EnemyBase.
/// </summary>
public class EnemyEyeChargerBoss : EnemyBase
{
}
