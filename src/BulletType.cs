/// <summary>
/// Bullet kinds, in the order of Throw_logic_manager.BulletDic.
/// </summary>
public enum BulletType
{
    ThrowThing,
    BigBullet,
    HPBullet,
    TraceBullet,
    FatBullet
}
