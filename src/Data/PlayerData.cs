/*
 * Serializable save state holding MaxPoints, gold, owned vehicles and turrets, purchased item
 * names and the current mission.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Mission;

namespace Assets.Logic.Data
{
    [System.Serializable]
    public class PlayerData
    {
        public PlayerData()
        {
            this.TurretTressure = new List<ITurret>();
            this.PurchasedItems = new List<string>();
        }

        public int MaxPoints { get; set; }

        public int Gold { get; set; }

        public IBatteVehicle Vehicle { get; set; }

        public List<IBatteVehicle> Vehicles { get; set; }

        public List<ITurret> TurretTressure { get; set; }

        public List<string> PurchasedItems { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the same lists, vehicle and mission
        /// objects.
        /// </summary>
        public PlayerData Clone()
        {
            return (PlayerData)this.MemberwiseClone();
        }

        public MissionSet Mission { get; set; }

        /// <summary>
        /// Clears runtime links: turrets lose Parent and Mounted, each vehicle loses Sockets, GO
        /// and CenterPoint and gets an empty turret list, and Mission.SetValue resets to 0;
        /// Vehicles and Mission must be non-null.
        /// </summary>
        public void Purify()
        {
            this.Vehicle = null;
            foreach (var item in this.TurretTressure)
            {
                item.Parent = null;
                item.Mounted = false;
            }

            foreach (var item in this.Vehicles)
            {
                item.Sockets = null;
                item.GO = null;
                item.CenterPoint = null;
                item.Turrets = new List<ITurret>();
            }

            this.Mission.SetValue = 0;
        }




    }
}
