/*
 * Shows an immediate-mode garage screen. Start sets the game to Waiting, loads the saved data and
 * fills the turret menu from the stored turret collection. Each OnGUI call draws a row of buttons
 * to choose the current vehicle and a second row to mount a turret on it. Mounting copies the
 * turret's values into a new Turret, marks the source Mounted and drops it from the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Assets.Logic.Data;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Utils;

namespace Assets.Logic.Actors.Cameras
{
    public class Garage : MonoBehaviour
    {
        IEnumerable<ITurret> turretMenu {get;set;}

        void OnGUI()
        {
            int width = 150;
            for (int i = 0; i < DataManager.Instance.CurrentData.Vehicles.Count(); i++)
            {
                if (GUI.Button(new Rect(i * width + 10, 10, width, width), DataManager.Instance.CurrentData.Vehicles.ElementAt(i).Label))
                {
                    DataManager.Instance.CurrentData.Vehicle = DataManager.Instance.CurrentData.Vehicles.ElementAt(i);
                }
            }

            for (int i = 0; i < turretMenu.Count(); i++)
            {
                ITurret parentTurret = turretMenu.ElementAt(i);
                if (GUI.Button(new Rect(i * 100 + 10, 220, 100, 100), parentTurret.ToString()))
                {
                    Turret newTurret = new Turret();
                    InterfaceMapper.Map<ITurret>(parentTurret, newTurret);
                    // Takes the next index after the mounted ones: with two turrets already
                    // mounted, the new one gets socket 2.
                    newTurret.SocketIndex = DataManager.Instance.CurrentData.Vehicle.Turrets.Count;
                    DataManager.Instance.CurrentData.Vehicle.Turrets.Add(newTurret);
                    parentTurret.Mounted = true;
                    turretMenu = turretMenu.Where(d => !d.Mounted).ToList();
                    // The menu was just replaced by a shorter list, so the loop stops here, and at
                    // most one turret is mounted per OnGUI call.
                    break;
                }
            }
        }

        void Start()
        {
            Debug.Log(DataManager.Instance.DataPath);
            Manager.Instance.GameState = GameStates.Waiting;
            DataManager.Instance.LoadData();
            turretMenu = DataManager.Instance.CurrentData.TurretTressure;
        }
    }
}
