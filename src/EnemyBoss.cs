/// <summary>
/// Marks the pooled "EnemyBoss" object; it adds no members to EnemyBase.
/// </summary>
public class EnemyBoss : EnemyBase
{
}
