using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Logic;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Data;
using Assets.Logic.Mission;
using Assets.Logic.Velnefen;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One short test for each job of the game, as a player reaches it.
    /// </summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void TitleTapCreatesThePlayerDataAndOpensTheArmory()
        {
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
    }
}
