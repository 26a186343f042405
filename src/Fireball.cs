/// <summary>
/// An arrow that explodes on hit, pushing back the arrows in flight.
/// </summary>
public class Fireball : Arrow
{
    public override void Explosion()
    {
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_explosion);
        TheEventManager.PostEvent_FireballExplosion(this);
        Destroy();
    }
}
