/*
 * Checks the rules for mission progress, loot and effect damping directly on Manager and
 * DataManager, without going through the UI. Each test sets Points, CurrentMission or fields of
 * CurrentData, then reads the results back. Mission rolls and loot are random. So some checks draw
 * many samples, 300 mission rolls or 40 loots per score, and assert only ranges, maxima or how
 * many distinct values appear.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Effects;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Data;
using Assets.Logic.Mission;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules of points, missions and loot, on the data the title creates.
    /// </summary>
    public class DataRuleTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test begins after one frame of the
        /// title has run and before it touches Manager or DataManager.
        /// </summary>
        public DataRuleTests()
        {
            Frames(1);
        }

        [Fact]
        public void PointsReportOnlyTheirRiseToAPointsMission()
        {
            // Only rises count. Going from 0 to 100 adds 100, going from 100 to 150 adds 50, and
            // the drop to 0 adds nothing, so the mission's SetValue ends at 150.
            Manager.Instance.Points = 100;
            Manager.Instance.Points = 150;
            Manager.Instance.Points = 0;

            Assert.Equal(150, Manager.Instance.CurrentMission.SetValue);
        }

        [Fact]
        public void MissionEventsCountOnlyTheNamedPowerUpAndEnemyType()
        {
            // A power-up mission counts only events that match both its mission type and its
            // PowerUpType. The Gold pickup and the kill are ignored, and the single Shield event
            // gives 1.
            var powerUps = new MissionSet { MissionType = MissionTypes.CollectNPoweUp, PowerUpType = PowerUpTypes.Shield, GoalValue = 5 };
            Manager.Instance.CurrentMission = powerUps;
            Manager.Instance.HandleMissionEvet(new MissionSet { MissionType = MissionTypes.CollectNPoweUp, PowerUpType = PowerUpTypes.Gold, SetValue = 1 });
            Manager.Instance.HandleMissionEvet(new MissionSet { MissionType = MissionTypes.CollectNPoweUp, PowerUpType = PowerUpTypes.Shield, SetValue = 1 });
            Manager.Instance.HandleMissionEvet(new MissionSet { MissionType = MissionTypes.KillNEnemy, EnemyType = BattleVehicles.EN1, SetValue = 1 });
            Assert.Equal(1, powerUps.SetValue);

            // With EnemyType set, only kills of that type count. The EN1 kill is ignored and the
            // EN4 kill makes 1.
            var kills = new MissionSet { MissionType = MissionTypes.KillNEnemy, EnemyType = BattleVehicles.EN4, GoalValue = 5 };
            Manager.Instance.CurrentMission = kills;
            Manager.Instance.HandleMissionEvet(new MissionSet { MissionType = MissionTypes.KillNEnemy, EnemyType = BattleVehicles.EN1, SetValue = 1 });
            Manager.Instance.HandleMissionEvet(new MissionSet { MissionType = MissionTypes.KillNEnemy, EnemyType = BattleVehicles.EN4, SetValue = 1 });
            Assert.Equal(1, kills.SetValue);

            // With no EnemyType, a kill mission counts a kill of any type.
            var anyKills = new MissionSet { MissionType = MissionTypes.KillNEnemy, GoalValue = 5 };
            Manager.Instance.CurrentMission = anyKills;
            Manager.Instance.HandleMissionEvet(new MissionSet { MissionType = MissionTypes.KillNEnemy, EnemyType = BattleVehicles.EN1, SetValue = 1 });
            Assert.Equal(1, anyKills.SetValue);
        }

        [Fact]
        public void TheLastMissionsCountAndNothingMovesOnceTheFiftiethIsDone()
        {
            // Puts the saved mission one level below DataManager.LevelLimit and reports 300 points
            // to it. Saving then moves LevelIndex up to LevelLimit, but the game is still not
            // marked all complete.
            var data = DataManager.Instance.CurrentData;
            data.Mission.LevelIndex = DataManager.LevelLimit - 1;
            Manager.Instance.CurrentMission = data.Mission;
            Manager.Instance.Points += 300;
            Assert.Equal(300, data.Mission.SetValue);
            DataManager.Instance.SaveData();
            Assert.Equal(DataManager.LevelLimit, data.Mission.LevelIndex);
            Assert.False(DataManager.Instance.IsAllMissionsComplated);

            // Once that mission is completed, saved and followed by GetNextMission, the mission
            // reads SetValue 0 and LevelIndex one past LevelLimit, and IsAllMissionsComplated is
            // set.
            data.Mission.SetValue = data.Mission.GoalValue;
            DataManager.Instance.SaveData();
            Manager.Instance.CurrentMission = data.Mission;
            Manager.Instance.Points += 300;
            DataManager.Instance.GetNextMission();

            Assert.Equal(0, data.Mission.SetValue);
            Assert.Equal(DataManager.LevelLimit + 1, data.Mission.LevelIndex);
            Assert.True(DataManager.Instance.IsAllMissionsComplated);
        }

        [Fact]
        public void NextMissionsCycleTheirTypesWithGrowingGoals()
        {
            // Starts from the new player's mission and asks for eleven more, so missions[i] is at
            // level i + 1.
            var missions = new List<MissionSet> { DataManager.Instance.CurrentData.Mission };
            while (missions.Count < 12)
            {
                DataManager.Instance.GetNextMission();
                missions.Add(DataManager.Instance.CurrentData.Mission);
            }

            Assert.Equal(Enumerable.Range(1, 12), missions.Select(m => m.LevelIndex));
            // Types cycle through points, damage, power-up and kill. Goals grow each lap: points
            // go from 250 to 1000, damage from 400 to 1200, and the first lap's power-up and kill
            // goals are 1.
            Assert.Equal(new[] { MissionTypes.CollectNPoints, MissionTypes.InflictNDamage, MissionTypes.CollectNPoweUp, MissionTypes.KillNEnemy }, missions.Take(4).Select(m => m.MissionType));
            Assert.Equal(new[] { 250, 400, 1, 1, 1000, 1200, 1 }, missions.Take(7).Select(m => m.GoalValue));
            Assert.True(missions[2].PowerUpType.HasValue);
            // The kill target is EN1 or EN5 at level 4, and EN4 is also possible by level 8. At
            // level 12 the mission names no type and has a goal of 6.
            Assert.Contains(missions[3].EnemyType.Value, new[] { BattleVehicles.EN1, BattleVehicles.EN5 });
            Assert.Contains(missions[7].EnemyType.Value, new[] { BattleVehicles.EN1, BattleVehicles.EN5, BattleVehicles.EN4 });
            Assert.Equal(MissionTypes.KillNEnemy, missions[11].MissionType);
            Assert.Null(missions[11].EnemyType);
            Assert.Equal(6, missions[11].GoalValue);

            // Rolls the mission that follows a level-2 damage mission 300 times. Across those
            // draws, eight distinct PowerUpType values appear, with null counted as a value.
            var powerUpTypes = new HashSet<PowerUpTypes?>();
            for (int i = 0; i < 300; i++)
            {
                DataManager.Instance.CurrentData.Mission = new MissionSet { LevelIndex = 2, MissionType = MissionTypes.InflictNDamage };
                DataManager.Instance.GetNextMission();
                powerUpTypes.Add(DataManager.Instance.CurrentData.Mission.PowerUpType);
            }
            Assert.Equal(8, powerUpTypes.Count);
        }

        [Fact]
        public void LootQualityFollowsTheShareOfThePointThreshold()
        {
            // With a single-socket vehicle selected and before any points are set, loot is a
            // player turret that costs 3 and has no effects.
            DataManager.Instance.CurrentData.Vehicle = DataManager.Instance.CurrentData.Vehicles.First(v => v.SocketLimit == 1);
            Manager.Instance.Loot();
            var turret = Manager.Instance.AchievedTurret;
            Assert.False(turret.IsEnemyTurret);
            Assert.Equal(3, turret.Cost);
            Assert.Empty(turret.Effects);

            var counts = new List<int>();
            // At 2250 points, effect values stay between 0.01 and 0.49 and at most one effect
            // appears in 40 loots. At 1,000,000 points, values reach up to 0.99 and up to three
            // effects appear. Every PowerUpBoost names its power-up.
            foreach (var points in new[] { 2250, 1000000 })
            {
                Manager.Instance.Points = points;
                for (int i = 0; i < 40; i++)
                {
                    Manager.Instance.Loot();
                    var effects = Manager.Instance.AchievedTurret.Effects.ToList();
                    Assert.All(effects, e => Assert.InRange(e.EffectValue, 0.01f, points == 2250 ? 0.49f : 0.99f));
                    Assert.All(effects.Where(e => e.EffectType == EffectTypes.PowerUpBoost), e => Assert.NotNull(e.PowerUpType));
                    counts.Add(effects.Count);
                }
                Assert.Equal(points == 2250 ? 1 : 3, counts.Max());
                counts.Clear();
            }
        }

        [Fact]
        public void EffectValuesAreDampedByType()
        {
            // Every type starts at 0.5. Damage, life and power-up boosts come out at 0.15, which
            // is 0.3 of it, speed at 0.1, which is 0.2 of it, and attack rate, range and shell
            // speed keep 0.5.
            var effects = new[] { EffectTypes.DamageBoost, EffectTypes.LifeBoost, EffectTypes.PowerUpBoost, EffectTypes.SpeedBoost, EffectTypes.AttackRate, EffectTypes.RangeBoost, EffectTypes.ShellSpeed }
                .Select(t => new Effect { EffectType = t, EffectValue = 0.5f });

            Assert.Equal(new[] { 0.15f, 0.15f, 0.15f, 0.1f, 0.5f, 0.5f, 0.5f }, effects.Select(e => e.DumpedValue));
        }
    }
}
