/*
 * Contract for a shell: its travel vector, speed, damage and which side fired it.
 */
using UnityEngine;

namespace Assets.Logic.Actors.Shells
{
    public interface IShell
    {
        Vector3 PlotVector { get; set; }
        float Speed { get; set; }
        float Damage { get; set; }
        bool IsEnemyShell { get; set; }
    }
}
