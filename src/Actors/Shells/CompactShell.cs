using Assets.Logic.Velnefen;
using System;
using UnityEngine;

namespace Assets.Logic.Actors.Shells
{
    /// <summary>
    /// Serializable shell data
    /// </summary>
    [Serializable]
    public class CompactShell :IShell
    {
        ///<summary>
        /// Shell model
        /// </summary>
        public Vector3 PlotVector
        {
            // Direction is not stored: the getter always returns the zero vector and writes are
            // dropped.
            get { return default(Vector3); }
            set { }
        }

        /// <summary>
        /// Shell speed model
        /// </summary>
        public float Speed
        {
            // Only speed, damage and side are kept for this serializable shell data.
            get;
            set;
        }

        /// <summary>
        /// Shell damage value model
        /// </summary>
        public float Damage
        {
            get;
            set;
        }

        /// <summary>
        /// Is enemy bullet
        /// </summary>
        public bool IsEnemyShell
        {
            get;
            set;
        }
    }
}
