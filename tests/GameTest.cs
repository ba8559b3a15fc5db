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
            foreach (var singleton in new[] { typeof(Manager), typeof(DataManager) })
            {
                singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            HandlerFactory.Dispose();
            SoomlaGS.Initialized = false;
            StoreEvents.OnMarketPurchase = null;
            StoreEvents.OnSoomlaStoreInitialized = null;
            foreach (var id in AndroidStoreWindow.MarketDictionary.Keys)
            {
                StoreInventory.TakeItem(id, 1);
            }
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            Levels.Register();
            Engine.LoadLevel(0);
            Engine.Errors.Clear();
            Engine.Logged += Logs.Add;
        }

        public void Dispose()
        {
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
        /// The wave's first enemy, without its turrets, standing still at the position.
        /// </summary>
        protected static Enemy Disarm(Vector3 position)
        {
            var enemy = (Enemy)Manager.Instance.Enemies.Single();
            foreach (var turret in enemy.GetComponentsInChildren<Turret>())
            {
                Object.Destroy(turret.gameObject);
            }
            enemy.GetComponent<NavMeshAgent>().speed = 0;
            enemy.transform.position = position;
            Frames(1);
            return enemy;
        }

        /// <summary>
        /// A copy of the level's prefab of that script, as the scene master drops it.
        /// </summary>
        protected static T Spawn<T>(IEnumerable<GameObject> prefabs, Vector3 position) where T : Component
        {
            var prefab = prefabs.First(p => p.GetComponent<T>() != null && p.GetComponent<T>().GetType() == typeof(T));
            return ((GameObject)Object.Instantiate(prefab, position, Quaternion.identity)).GetComponent<T>();
        }
    }
}
