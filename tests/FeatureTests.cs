/*
 * Plays the game as a player would, one flow per test, through the shared helpers. These open the
 * armory or start a match, run scripted pointer and key steps, click named scene objects and step
 * frames. Results are read from scene texts and objects, Manager and DataManager state, the saved
 * player file, Logs and GUI.LastPass. The touch, store and interstitial tests set
 * Application.platform to Android first, because Input.touches and the chosen input handler depend
 * on it. Several flows also require Engine.Errors to stay empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Logic;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Controls.InputHandler;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Data;
using Assets.Logic.Mission;
using Assets.Logic.Velnefen;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One short test for each thing the game does, as a player reaches it.
    /// </summary>
    public class FeatureTests : GameTest
    {
        [Fact]
        public void TitleTapCreatesThePlayerDataAndOpensTheArmory()
        {
            // Opening the armory from the title creates sw.pdt under persistentDataPath, shows 5
            // gold and lists the Plasma turret.
            OpenArmory();

            Assert.Equal(2, Engine.LoadedLevel);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "sw.pdt")));
            Assert.Equal("5", Text("PlayerInfotex"));
            Assert.Equal("Plasma", Find("TurretBox(Clone)").transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void NewPlayerDataIsSavedAndLoadedBack()
        {
            // The first LoadData sets up the new player. Clearing the private static instance
            // field by reflection makes the next Instance a fresh DataManager, so the second
            // LoadData has to read the values back.
            DataManager.Instance.LoadData();
            typeof(DataManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            DataManager.Instance.LoadData();

            var data = DataManager.Instance.CurrentData;
            Assert.Equal(5, data.Gold);
            var turret = Assert.Single(data.TurretTressure);
            Assert.Equal(TurretTypes.TR1, turret.TurretType);
            Assert.True(turret.Unlocked);
            Assert.True(data.Vehicles.Single(v => v.Label == "Buggy").Unlocked);
            var duster = data.Vehicles.Single(v => v.Label == "Duster");
            Assert.False(duster.Unlocked);
            Assert.Equal(20, duster.Cost);
            Assert.Equal(1, data.Mission.LevelIndex);
            Assert.Equal("Collect 250 points", data.Mission.ToString());
        }

        [Fact]
        public void ArmorySelectsAVehicleMountsATurretAndRunsTheMatch()
        {
            OpenArmory();
            // Running a match with an empty turret slot asks for confirmation. BtnNo keeps the
            // player in the armory so a turret can be mounted first.
            Click("VehicleBox(Clone)", 0);
            Frames(1);
            Click("RunMatch");
            Assert.Equal("This vehicle has 1 empty turret slot(s) available. Do you want to continue anyway?", Text("TxMessage"));
            Click("BtnNo");
            Click("TurretBox(Clone)", 0);
            Frames(1);

            Assert.Equal("Mounted Turrets: 1/1", Text("TurrentInfoText"));
            Assert.True(Find("TurretBox(Clone)").transform.Find("Mounted").gameObject.activeSelf);
            Click("RunMatch");
            Assert.Null(Find("Toast"));
            // After nine frames, level 1 is loaded. The player drives TP2, the first vehicle box,
            // with the TR1 turret mounted.
            Frames(9);

            Assert.Equal(1, Engine.LoadedLevel);
            Assert.Equal(BattleVehicles.TP2, Player.VehicleType);
            Assert.Equal(TurretTypes.TR1, Assert.Single(Player.MountedTurrets).TurretType);
        }

        [Fact]
        public void GarageButtonsSelectAVehicleAndMountACopyOfATurret()
        {
            // A press and release at (85, 395), one frame apart, selects the Buggy.
            Run("frames 1", "down 85 395", "frames 1", "up", "frames 1");
            Assert.Equal("Buggy", DataManager.Instance.CurrentData.Vehicle.Label);

            Run("frames 3");
            Application.LoadLevel(0);
            Frames(2);
            // After reloading level 0 and choosing the first vehicle, a tap at (60, 210) mounts
            // the stock turret. The vehicle's single Turret is matched to the stock one by ID, and
            // the stock turret is marked Mounted.
            DataManager.Instance.CurrentData.Vehicle = DataManager.Instance.CurrentData.Vehicles[0];
            Run("down 60 210", "frames 1", "up", "frames 1");

            var stock = DataManager.Instance.CurrentData.TurretTressure.Single();
            var mounted = Assert.IsType<Turret>(Assert.Single(DataManager.Instance.CurrentData.Vehicle.Turrets));
            Assert.Equal(stock.ID, mounted.ID);
            Assert.True(stock.Mounted);
        }

        [Fact]
        public void PlasmaTurretShootsTheWavesEnemyAndPointsRise()
        {
            StartMatch();
            Assert.Equal(Vector3.zero, Player.transform.position);
            // Disarm is given a point 12 units along z and returns the wave's enemy. The loop
            // samples its Life every frame until it is gone, for at most 600 frames.
            var enemy = Disarm(new Vector3(0, 0, 12));
            var lives = new List<float>();
            for (int i = 0; i < 600 && enemy != null; i++)
            {
                lives.Add(enemy.Life);
                Frames(1);
            }

            // This check uses the == operator of the enemy's static type. Life goes 100, 60, 20,
            // so each hit deals 40 and the third kills, paying 50 points.
            Assert.True(enemy == null);
            Assert.Equal(new float[] { 100, 60, 20 }, lives.Distinct());
            Assert.Equal(50, Manager.Instance.Points);
            Assert.Equal(1, Manager.Instance.KilledEnemies);
            Assert.Empty(Manager.Instance.Enemies);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DrivingIntoAPowerUpAppliesIt()
        {
            StartMatch();
            Disarm(new Vector3(100, 0, 100));
            // A Shield is placed 6 units along z. Pressing at the screen centre (400, 240) and
            // moving to (400, 300) drives the car onto it within 15 frames.
            Spawn<Shield>(Master.PowerUps, new Vector3(0, 0, 6));
            Run("frames 1", "down 400 240", "frames 1", "move 400 300", "frames 15");

            Assert.Equal(new[] { PowerUpTypes.Shield }, Manager.Instance.ActivePoweUps);
            Assert.Equal(300, Manager.Instance.Points);
            Assert.True(Find("PowerUpShield").activeSelf);
            // Collecting the shield made Points 300, and with it active a 30-point hit leaves Life
            // at 75.
            Player.Life -= 30;
            Assert.Equal(75, Player.Life);
        }

        [Fact]
        public void HudFollowsLifePointsAndMission()
        {
            StartMatch();
            Disarm(new Vector3(100, 0, 100));
            Player.Life -= 25;
            Manager.Instance.Points += 100;
            Frames(1);

            // Both expected widths scale 200. Fifty of 75 life gives about 133.33, and 100 of the
            // 250-point mission gives 80.
            Assert.Equal(200 * 50 / 75f, Find("LifeBar").GetComponent<RectTransform>().sizeDelta.x, 3);
            Assert.Equal("100", Text("PointText"));
            Assert.Equal("100/250", Text("MissionTextInd"));
            Assert.Equal(80, Find("MissionBar").GetComponent<RectTransform>().sizeDelta.x, 3);
        }

        [Fact]
        public void PointerDragSteersTheCarAndTheCameraFollows()
        {
            StartMatch();
            Disarm(new Vector3(100, 0, 100));
            // Dragging 100 px right of the press turns the car to a 90 degree heading, so it moves
            // along +x. The Master camera follows 30 up and 10 back in z.
            Run("down 400 240", "frames 1", "move 500 240", "frames 10");

            var position = Player.transform.position;
            Assert.Equal(90, Player.transform.eulerAngles.y, 1);
            Assert.True(position.x > 2 && Mathf.Abs(position.z) < 0.01f);
            Assert.True(Player.ISMooving);
            Assert.Equal(new Vector3(position.x, 30, position.z - 10), Find("Master").transform.position);

            // After release and two frames the car has stopped, so five more frames leave its
            // position unchanged.
            Run("up", "frames 2");
            position = Player.transform.position;
            Frames(5);
            Assert.Equal(position, Player.transform.position);
            Assert.False(Player.ISMooving);
        }

        [Fact]
        public void EscapePausesWithQuitAndTheAnswersResumeOrLeave()
        {
            StartMatch();
            // Escape opens the Quit? toast and sets timeScale to 0, so Time.time stays frozen for
            // five frames.
            Run("key Escape", "frames 1");
            Assert.Equal("Quit?", Text("TxMessage"));
            Assert.Equal(0, Time.timeScale);
            var time = Time.time;
            Frames(5);
            Assert.Equal(time, Time.time);

            // BtnNo closes the toast and restores timeScale to 1. A second Escape answered with
            // BtnYes leaves for level 2.
            Click("BtnNo");
            Assert.Null(Find("Toast"));
            Assert.Equal(1, Time.timeScale);
            Assert.False(Manager.Instance.isPaused);

            Run("key Escape", "frames 1");
            Click("BtnYes");
            Frames(1);
            Assert.Equal(2, Engine.LoadedLevel);
        }

        [Fact]
        public void DestroyedCarEndsTheGameWithLootAndTheGameOverButtons()
        {
            StartMatch();
            Manager.Instance.Points += 40;
            Player.Life -= 100;
            // Losing all life ends the game within two frames. The loot turret appears beside the
            // stock one with the counter at 1/15, and MaxPoints 40 is already in the saved file,
            // read back with BinaryFormatter.
            Frames(2);

            Assert.Equal(GameStates.Ended, Manager.Instance.GameState);
            Assert.Equal("1/15", Text("TurretCounter"));
            Assert.Equal(2, Engine.Active().Count(g => g.name == "TurretBox(Clone)"));
            Assert.NotNull(Manager.Instance.AchievedTurret);
            using (var file = File.OpenRead(DataManager.Instance.DataPath))
            {
                Assert.Equal(40, ((PlayerData)new BinaryFormatter().Deserialize(file)).MaxPoints);
            }

            // Keep stores the loot, raising the counter to 2/15, and removes the button. Trashing
            // the second box and confirming brings the count back to 1/15.
            Click("Keep");
            Frames(1);
            Assert.Equal("2/15", Text("TurretCounter"));
            Assert.Null(Find("Keep"));
            Click("TurretBox(Clone)", 1);
            Click("Trash");
            Click("BtnYes");
            Frames(1);
            Assert.Equal("1/15", Text("TurretCounter"));

            // Restart reloads level 1 with TR1 still mounted. A second loss then offers MainMenu,
            // which returns to level 0.
            Click("Restart");
            Frames(3);
            Assert.Equal(1, Engine.LoadedLevel);
            Assert.Equal(TurretTypes.TR1, Assert.Single(Player.MountedTurrets).TurretType);
            Player.Life -= 100;
            Frames(2);
            Click("MainMenu");
            Frames(1);
            Assert.Equal(0, Engine.LoadedLevel);
        }

        [Fact]
        public void CompletedMissionPaysTwoGemsAndTheNextMissionFollows()
        {
            StartMatch();
            Disarm(new Vector3(100, 0, 100));
            // Reaching 250 points completes the first mission and pays 2 gems at once, taking gold
            // from 5 to 7. After the match ends, the next mission is level 2, dealing 400 damage.
            Manager.Instance.Points += 250;
            Assert.Equal("Mission Completed. You Won 2 Gems", Text("MissionText"));
            Assert.Equal(7, DataManager.Instance.CurrentData.Gold);

            Player.Life -= 100;
            Frames(2);
            var next = DataManager.Instance.CurrentData.Mission;
            Assert.Equal(2, next.LevelIndex);
            Assert.Equal(MissionTypes.InflictNDamage, next.MissionType);
            Assert.Equal("Deal 400 damage(s)", next.ToString());
        }

        [Fact]
        public void StoreAnswersUnpaidAndCreditsACompletedPurchaseOnce()
        {
            // Android is set before the armory opens. Clicking Pack1 alone credits nothing, so
            // gold stays at 5.
            Application.platform = RuntimePlatform.Android;
            OpenArmory();
            Click("StoreBtn");
            Frames(1);
            Click("Pack1");
            Frames(1);
            Assert.Equal("5", Text("PlayerInfotex"));

            // Completing the same purchase twice credits 20 gold and records the product only
            // once, then shows the message and closes the store window.
            SoomlaStore.CompletePurchase(SoomlaGS.Prod1ID);
            SoomlaStore.CompletePurchase(SoomlaGS.Prod1ID);
            Frames(1);
            Assert.Equal(25, DataManager.Instance.CurrentData.Gold);
            Assert.Equal(new[] { SoomlaGS.Prod1ID }, DataManager.Instance.CurrentData.PurchasedItems);
            Assert.Equal("Item purchased and adverts removed!", Text("TxMessage"));
            Assert.Equal("25", Text("PlayerInfotex"));
            Assert.Null(Find("StoreWindow"));
        }

        [Fact]
        public void InterstitialShowsUntilSomethingIsBought()
        {
            Application.platform = RuntimePlatform.Android;
            OpenArmory();
            // On Android the armory logs its interstitial. After a Prod2ID purchase, Logs is
            // cleared so only the reload of level 2 is checked, and it shows none.
            Assert.Contains("Interstitial armory-interstitial shown", Logs);

            SoomlaStore.CompletePurchase(SoomlaGS.Prod2ID);
            Logs.Clear();
            Application.LoadLevel(2);
            Frames(2);
            Assert.DoesNotContain("Interstitial armory-interstitial shown", Logs);
        }

        [Fact]
        public void TouchDragSteersTheCarOnAndroidTwice()
        {
            Application.platform = RuntimePlatform.Android;
            StartMatch();
            Disarm(new Vector3(100, 0, 100));
            // Android selects MobileHandler, and while the pointer is held Input.touches reports
            // it as the one touch.
            Assert.IsType<MobileHandler>(HandlerFactory.GetCurrentHandler());
            Run("down 400 240", "frames 1", "move 500 240", "frames 10", "up", "frames 3");
            var first = Player.transform.position;
            Assert.True(first.x > 2);

            // A second drag, this time upward, starts after the first was released. It moves the
            // car along +z while x holds to three decimals.
            Run("down 400 240", "frames 1", "move 400 340", "frames 10", "up", "frames 3");
            Assert.Equal(first.x, Player.transform.position.x, 3);
            Assert.True(Player.transform.position.z > 2);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LogViewerDrawsALoggedMessage()
        {
            StartMatch();
            // Debug.Log passes the text to Engine.Log. After one frame, the OnGUI pass has drawn
            // it as a label in GUI.LastPass.
            Debug.Log("hello from the match");
            Frames(1);
            Assert.Contains(GUI.LastPass, d => d.Kind == "label" && d.Text == "hello from the match");
        }
    }
}
