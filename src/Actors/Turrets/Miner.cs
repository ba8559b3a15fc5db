using UnityEngine;

namespace Assets.Logic.Actors.Turrets
{
    /// <summary>
    /// Simple rotorizable turret
    /// </summary>
    public class Miner :Turret
    {
    }
}
