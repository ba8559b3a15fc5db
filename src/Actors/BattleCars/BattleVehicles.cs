/*
 * Lists twelve vehicle kinds; TP1 to TP6 take values 0–5 and EN1 to EN6 take 6–11.
 */
namespace Assets.Logic.Actors.BattleCars
{
    public enum BattleVehicles
    {
        TP1,
        TP2,
        TP3,
        TP4,
        TP5,
        TP6,
        EN1,
        EN2,
        EN3,
        EN4,
        EN5,
        EN6
    }
}
