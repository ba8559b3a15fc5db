/*
 * Four mission kinds numbered from 1, so KillNEnemy is 1 and CollectNPoweUp is 4; a zero value
 * matches no member.
 */
namespace Assets.Logic.Mission
{
    public enum MissionTypes
    {
        KillNEnemy = 1,
        CollectNPoints,
        InflictNDamage,
        CollectNPoweUp
    }
}
