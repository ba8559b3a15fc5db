/*
 * Declares a vehicle in battle that extends IUnlockable, so each vehicle also carries an unlock
 * flag and a cost, and exposes its health, sockets, mounted turrets, movement, selection and enemy
 * side, plus an OnpreDestroy event that hands a GameObject to subscribers.
 */
using UnityEngine;
using Assets.Logic.Velnefen;

namespace Assets.Logic.Actors.BattleCars
{
    public delegate void DlgOnPreDestroy(GameObject obj);
    public interface IBatteVehicle : IUnlockable
    {
        event DlgOnPreDestroy OnpreDestroy;
        int SocketLimit { get; set; }
        int WaveLimit { get; set; }
        string tmp { get; set; }
        string Label { get; set; }
        GameObject[] Sockets { get; set; }
        float Life { get; set; }
        float MaxLife { get; set; }
        BattleVehicles VehicleType { get; set; }
        /// <summary>
        /// Typed as BattleVehicles, so it names another vehicle kind rather than an instance.
        /// </summary>
        BattleVehicles PreReqVehicle { get; set; }
        System.Collections.Generic.List<Turrets.ITurret> Turrets { get; set; }
        bool IsSelected { get; set; }
        GameObject GO { get; set; }
        /// <summary>
        /// Nullable, so a vehicle may have no center point.
        /// </summary>
        Vector3? CenterPoint { get; set; }
        float Speed { get; set; }
        bool Locked { get; set; }
        bool IsEnemy { get; set; }
        int BattleValue { get; set; }
        /// <summary>
        /// The only get-only member here; implementers decide how it is derived.
        /// </summary>
        bool IsDestroyed { get; }
        bool ISMooving { get; set; }
    }
}
