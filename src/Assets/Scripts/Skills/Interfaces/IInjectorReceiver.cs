/// <summary>
/// A receiver whose projectile movement and targeting can be swapped for injectors.
/// </summary>
public interface IInjectorReceiver
{
    void ChangeMovement(ProjectileMoveInjector projectileMove);
    void ChangeTargeter(ProjectileTargeterInjector projectileTargeter);
}
