/*
 * Resets the game's static state (the Manager and DataManager singletons, input handlers, store
 * state, time scale, platform), points the data folder at a new temporary directory, loads level 0
 * and then collects every logged line in Logs. The helpers drive the game through the host's text
 * commands and clicks, then reach into the scene to open the armory, run a match, place turretless
 * enemies, mount turrets and copy prefabs. Dispose releases the pointer and runs a frame before it
 * unsubscribes and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Logic;
using Assets.Logic.Actors;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Controls.InputHandler;
using Assets.Logic.Data;
using Assets.Logic.Utils;
using Assets.Logic.Velnefen;
using Host;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the game as the host does, on a fresh data folder and fresh singletons.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Logs = new List<string>();

        protected GameTest()
        {
            // Sets each class's private static field named instance to null, so neither keeps the
            // object the previous test used.
            foreach (var singleton in new[] { typeof(Manager), typeof(DataManager) })
            {
                singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            HandlerFactory.Dispose();
            SoomlaGS.Initialized = false;
            StoreEvents.OnMarketPurchase = null;
            StoreEvents.OnSoomlaStoreInitialized = null;
            SoomlaStore.Initialize(null);
            // Takes one of each market item out of the store inventory, for every key of the
            // market dictionary.
            foreach (var id in AndroidStoreWindow.MarketDictionary.Keys)
            {
                StoreInventory.TakeItem(id, 1);
            }
            Time.timeScale = 1;
            // On LinuxPlayer, Input.touches is always empty, so the pointer acts only as a mouse.
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            Levels.Register();
            Engine.LoadLevel(0);
            // Errors and log lines raised while the level loads are left out; the subscription
            // comes after the load for the same reason.
            Engine.Errors.Clear();
            Engine.Logged += Logs.Add;
        }

        public void Dispose()
        {
            // Releases any held pointer and runs a frame, so the release is taken before the next
            // test starts.
            Run("up", "frames 1");
            Engine.Logged -= Logs.Add;
            Directory.Delete(Application.persistentDataPath, true);
        }

        protected static void Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                Program.Run(line);
            }
        }

        protected static void Frames(int count)
        {
            Run("frames " + count);
        }

        protected static void Click(string name, int n = 0)
        {
            Program.Click(name, n);
        }

        protected static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        protected static string Text(string name)
        {
            return Find(name).GetComponent<Text>().text;
        }

        /// <summary>
        /// A tap on the title, which opens the armory.
        /// </summary>
        protected static void OpenArmory()
        {
            // 400,240 is the middle of the default 800 by 480 screen. A frame sits between the
            // press and the release because each frame takes at most one of them from the input
            // queue.
            Run("frames 1", "down 400 240", "frames 1", "up", "frames 4");
        }

        /// <summary>
        /// Selects the Buggy, mounts the Plasma and runs the match.
        /// </summary>
        protected static void StartMatch()
        {
            OpenArmory();
            Click("VehicleBox(Clone)", 0);
            Frames(1);
            Click("TurretBox(Clone)", 0);
            Frames(1);
            Click("RunMatch");
            Frames(10);
        }

        protected static PlayerVehicle Player
        {
            get { return (PlayerVehicle)Manager.Instance.Player; }
        }

        protected static SceneMaster Master
        {
            get { return Find("Master").GetComponent<SceneMaster>(); }
        }

        /// <summary>
        /// The wave's enemy and more of its type, spawned as the scene master spawns them, without
        /// their turrets and standing still at the positions.
        /// </summary>
        protected static List<Enemy> Enemies(params Vector3[] positions)
        {
            // Single throws unless the wave has exactly one enemy. For three positions, spawn runs
            // twice with that enemy's vehicle data, giving three enemies, and enemies[i] is then
            // placed at positions[i].
            var type = Manager.Instance.Enemies.Single().VehicleType;
            var spawn = typeof(SceneMaster).GetMethod("spawn", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 1; i < positions.Length; i++)
            {
                spawn.Invoke(Master, new object[] { DataManager.Instance.Vehicles.First(v => v.VehicleType == type), Vector3.zero });
            }
            Frames(1);
            var enemies = Manager.Instance.Enemies.Cast<Enemy>().ToList();
            for (int i = 0; i < enemies.Count; i++)
            {
                foreach (var turret in enemies[i].GetComponentsInChildren<Turret>())
                {
                    Object.Destroy(turret.gameObject);
                }
                // With speed 0 the agent can't move the enemy off the position set next.
                enemies[i].GetComponent<NavMeshAgent>().speed = 0;
                enemies[i].transform.position = positions[i];
            }
            // Lets the turret destroys and the new positions take effect before the list is
            // returned.
            Frames(1);
            return enemies;
        }

        protected static Enemy Disarm(Vector3 position)
        {
            return Enemies(position).Single();
        }

        /// <summary>
        /// A turret of that type on the player's car, set up from its data as the scene master
        /// sets up a mounted turret.
        /// </summary>
        protected static Turret Mount(TurretTypes type)
        {
            var prefab = Master.Turrets.First(t => t.GetComponent<Turret>().TurretType == type);
            var turret = ((GameObject)Object.Instantiate(prefab)).GetComponent<Turret>();
            turret.transform.parent = Player.transform;
            var data = new CompactTurret();
            // Copies the turret's data into a CompactTurret, sets its Parent to the player, then
            // copies it onto the new turret, so the turret receives its data and the parent in one
            // mapping.
            InterfaceMapper.Map<ITurret>(DataManager.Instance.Turrets.First(t => t.TurretType == type), data);
            data.Parent = Player;
            InterfaceMapper.Map<ITurret>(data, turret);
            Frames(1);
            return turret;
        }

        /// <summary>
        /// A copy of the level's prefab of that script, as the scene master drops it.
        /// </summary>
        protected static T Spawn<T>(IEnumerable<GameObject> prefabs, Vector3 position) where T : Component
        {
            // The exact type check skips prefabs whose component only derives from T, which
            // GetComponent<T> alone would also return.
            var prefab = prefabs.First(p => p.GetComponent<T>() != null && p.GetComponent<T>().GetType() == typeof(T));
            return ((GameObject)Object.Instantiate(prefab, position, Quaternion.identity)).GetComponent<T>();
        }
    }
}
