using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Logic;
using Assets.Logic.Controls.InputHandler;
using Assets.Logic.Data;
using Assets.Logic.Velnefen;
using Host;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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
            Engine.Errors.Clear();
            Engine.Logged += Logs.Add;
            Levels.Register();
            Engine.LoadLevel(0);
        }

        public void Dispose()
        {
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
            Frames(9);
        }
    }
}
