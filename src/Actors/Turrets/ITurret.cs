/*
 * Declares a turret that can be unlocked and mounted at a socket index on a parent battle vehicle,
 * carrying a shell, delay values, effects, a range and an enemy flag; OnMountChange lets listeners
 * react when mounting changes.
 */
using System.Collections.Generic;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Effects;
using Assets.Logic.Actors.Shells;
using Assets.Logic.Velnefen;

namespace Assets.Logic.Actors.Turrets
{
    /// <summary>
    /// A delegate of the same name also exists in Assets.Logic.GUIS, so a file importing both
    /// namespaces must qualify it.
    /// </summary>
    public delegate void DLGOnMountChange();
    public interface ITurret : IUnlockable
    {
        event DLGOnMountChange OnMountChange;
        string ID { get; set; }
        int ShootDelay { get; set; }
        int STSDelay { get; set; }
        int SocketIndex { get; set; }
        IShell Shell { get; set; }
        IBatteVehicle Parent { get; set; }
        IEnumerable<Effect> Effects { get; set; }
        float Range { get; set; }
        TurretTypes TurretType { get; set; }
        bool IsEnemyTurret { get; set; }
        string Label { get; set; }
        bool Mounted { get; set; }
    }
}
