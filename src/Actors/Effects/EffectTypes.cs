/*
 * Names the seven kinds of boost an effect can apply.
 */
namespace Assets.Logic.Actors.Effects
{
    public enum EffectTypes
    {
        DamageBoost,
        LifeBoost,
        SpeedBoost,
        AttackRate,
        RangeBoost,
        ShellSpeed,
        PowerUpBoost,
    }
}
