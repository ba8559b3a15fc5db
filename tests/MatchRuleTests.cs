/*
 * Plays the death match frame by frame and checks how turrets choose targets and fire, how each
 * kind of shell hurts only the other side, and how each power-up changes life, points, gems and
 * timing. The constructor gives every test the same start: a running match whose player car has no
 * turret. Helpers spawn shells from the shot prefabs of the master's turrets and power-ups from
 * its power-up list, and they set damage and side on each shell. Tests then assert on life,
 * points, the active power-up list and the set of active objects after a counted number of frames.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Logic;
using Assets.Logic.Actors;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Effects;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Actors.Shells;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Data;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The rules of the death match: turrets, shells and power-ups.
    /// </summary>
    public class MatchRuleTests : GameTest
    {
        /// <summary>
        /// A match with no further waves and no turret on the player's car.
        /// </summary>
        public MatchRuleTests()
        {
            StartMatch();
            Master.waveCount = -1000;
            // Single also asserts that the player starts with exactly one mounted turret. Destroy
            // takes effect at the end of the frame, so one frame is stepped before any test mounts
            // its own turret.
            Object.Destroy(Player.MountedTurrets.Single().gameObject);
            Frames(1);
        }

        private static T Shell<T>(Vector3 position, float damage, bool enemyShell) where T : Bullet
        {
            // Prefabs with no ShotPref are skipped before Spawn is asked for a T. A false
            // enemyShell makes the shell the player's, which hurts enemies and spares the player.
            var shell = Spawn<T>(Master.Turrets.Select(t => t.GetComponent<Turret>().ShotPref).Where(p => p != null), position);
            shell.Damage = damage;
            shell.IsEnemyShell = enemyShell;
            return shell;
        }

        private static T PowerUp<T>(Vector3 position) where T : BasePowerUp
        {
            return Spawn<T>(Master.PowerUps, position);
        }

        [Fact]
        public void TurretEngagesInRangeAndPrefersUnlockedTargets()
        {
            // Enemy 1, about 15.6 from the origin, is chosen over enemy 0 at 30. Moving enemy 1 to
            // 40 leaves the turret Searching with no target, so 30 is out of range. With enemy 0
            // locked at 8, the turret takes unlocked enemy 1 at 15 even though it is farther away,
            // and then locks it.
            var enemies = Enemies(new Vector3(0, 0, 30), new Vector3(-10, 0, 12));
            var turret = Mount(TurretTypes.TR1);
            Frames(3);
            Assert.Same(enemies[1], turret.Target);

            enemies[1].transform.position = new Vector3(0, 0, 40);
            Frames(60);
            Assert.Equal(TurretStates.Searching, turret.State);
            Assert.Null(turret.Target);

            enemies[0].transform.position = new Vector3(0, 0, 8);
            enemies[0].Locked = true;
            enemies[1].transform.position = new Vector3(0, 0, 15);
            Frames(2);
            Assert.Same(enemies[1], turret.Target);
            Assert.Equal(TurretStates.Engageing, turret.State);
            Assert.True(enemies[1].Locked);
        }

        [Fact]
        public void EnemyTurretsAimAtThePlayerAndHoldFireWhileFrozen()
        {
            // The match's single enemy is held still 10 ahead. Max life is raised so that the
            // enemy's fire cannot end the match. While Freeze is active its turrets still aim at
            // the player, but 120 frames pass without damage. Once Freeze is cleared, the player
            // loses life.
            var enemy = (Enemy)Manager.Instance.Enemies.Single();
            enemy.transform.position = new Vector3(0, 0, 10);
            enemy.GetComponent<NavMeshAgent>().speed = 0;
            Manager.Instance.ActivePoweUps.Add(PowerUpTypes.Freeze);
            Player.MaxLife = 1000;
            Player.Life = 1000;
            Frames(3);
            Assert.All(enemy.GetComponentsInChildren<Turret>(), t => Assert.Same(Player, t.Target));
            Frames(120);
            Assert.Equal(1000, Player.Life);

            Manager.Instance.ActivePoweUps.Clear();
            Frames(120);
            Assert.True(Player.Life < 1000);
        }

        [Fact]
        public void EnemyGetsATurretOnEachSocketEvenFromOneTurretType()
        {
            // Enemy turret prefabs are cut down to EN1 alone, and the private spawn is called by
            // reflection for EN5. The test still expects two turrets on the spawned enemy.
            DataManager.Instance.Turrets = DataManager.Instance.Turrets.Where(t => !t.IsEnemyTurret || t.TurretType == TurretTypes.EN1).ToList();
            typeof(SceneMaster).GetMethod("spawn", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Master, new object[] { DataManager.Instance.Vehicles.First(v => v.VehicleType == BattleVehicles.EN5), new Vector3(0, 0, 60) });
            Frames(1);
            Assert.Equal(2, ((Enemy)Manager.Instance.Enemies.Last()).GetComponentsInChildren<Turret>().Length);
        }

        [Fact]
        public void DoubleDamageDoublesOnlyThePlayersTurrets()
        {
            // With DoubleDamage active, the player's type reports 80 while the enemy type reports
            // 25.
            var plasma = Mount(TurretTypes.TR1);
            var enemyPlasma = Mount(TurretTypes.EN1);
            Manager.Instance.ActivePoweUps.Add(PowerUpTypes.DoubleDamage);

            Assert.Equal(80, plasma.Damage);
            Assert.Equal(25, enemyPlasma.Damage);
        }

        [Fact]
        public void TurretEffectsBoostTheCarAndTurretOnce()
        {
            var turret = Mount(TurretTypes.TR1);
            turret.Effects = new List<Effect>
            {
                new Effect { EffectType = EffectTypes.DamageBoost, EffectValue = 0.5f },
                new Effect { EffectType = EffectTypes.SpeedBoost, EffectValue = 0.5f },
                new Effect { EffectType = EffectTypes.AttackRate, EffectValue = 0.5f },
                new Effect { EffectType = EffectTypes.LifeBoost, EffectValue = 1 },
            };
            // Init runs twice, yet four global effects are expected rather than eight; every
            // expected value below comes from a single application.
            turret.Init();
            turret.Init();

            Assert.Equal(46, turret.Shell.Damage, 3);
            Assert.Equal(13.2f, Player.Speed, 3);
            Assert.Equal(13.2f, Find("Master").GetComponent<JoystickMapper>().MoveSpeed, 3);
            Assert.Equal(25, turret.ShootDelay);
            Assert.Equal(97.5f, Player.MaxLife, 3);
            Assert.Equal(97.5f, Player.Life, 3);
            Assert.Equal(4, Manager.Instance.ActiveGlobalEffects.Count);
        }

        [Fact]
        public void BulletsHurtOnlyTheOtherSide()
        {
            // The enemy is placed at 30 and disarmed. A shell marked as the enemy's leaves that
            // enemy at 100 and survives, while a player shell takes 10 life and is destroyed on
            // the hit.
            var enemy = Disarm(new Vector3(0, 0, 30));
            var friendly = Shell<Bullet>(enemy.transform.position, 10, true);
            Frames(2);
            Assert.Equal(100, enemy.Life);
            Assert.True(friendly != null);

            var hostile = Shell<Bullet>(enemy.transform.position, 10, false);
            Frames(3);
            Assert.Equal(90, enemy.Life);
            Assert.True(hostile == null);

            // A player shell at the origin leaves the player at 75, the cap that the healing test
            // reaches.
            Shell<Bullet>(Vector3.zero, 10, false);
            Frames(3);
            Assert.Equal(75, Player.Life);
        }

        [Fact]
        public void RocketDamagesTheOtherSideStrictlyInsideItsRadius()
        {
            // The rocket hits at 50 on the centre line. The enemy 4.9 to the side takes 30, while
            // the one exactly 5 away is spared.
            var enemies = Enemies(new Vector3(0, 0, 50), new Vector3(5, 0, 50), new Vector3(-4.9f, 0, 50));
            var rocket = Shell<Rocket>(new Vector3(0, 0, 50), 30, false);
            Frames(3);

            Assert.True(rocket == null);
            Assert.Equal(new float[] { 70, 100, 70 }, enemies.Select(e => e.Life));

            // A rocket marked as the enemy's at the origin takes the player from 75 to 45 and
            // spares enemy 0, which is 4 away.
            enemies[0].transform.position = new Vector3(4, 0, 0);
            Shell<Rocket>(Vector3.zero, 30, true);
            Frames(3);
            Assert.Equal(45, Player.Life);
            Assert.Equal(70, enemies[0].Life);
        }

        [Fact]
        public void ElectroShellBouncesToThreeEnemies()
        {
            // The enemies stand 10 apart. The fourth is within the 15 bounce range of the third,
            // yet it keeps 100 life, so the bounces stop after three hits.
            var enemies = Enemies(new Vector3(0, 0, 40), new Vector3(10, 0, 40), new Vector3(20, 0, 40), new Vector3(30, 0, 40));
            var shell = Shell<ElectroShell>(enemies[0].transform.position, 10, false);
            shell.BounceRange = 15;
            shell.Speed = 20;
            Frames(90);

            Assert.True(shell == null);
            Assert.Equal(new float[] { 90, 90, 90, 100 }, enemies.Select(e => e.Life));
        }

        [Fact]
        public void MineExplodesOnceOnContactOrOnTimeOut()
        {
            // The first mine sits on an enemy and goes off at once for 40. The second sits 4 to
            // the side of the other enemy and is expected to time out without hurting it.
            var enemies = Enemies(new Vector3(0, 0, 40), new Vector3(0, 0, 60));
            var mine = Shell<Mine>(new Vector3(0, 0, 40), 40, false);
            Shell<Mine>(new Vector3(4, 0, 60), 40, false);
            Frames(3);
            Assert.True(mine == null);
            Assert.Equal(60, enemies[0].Life);

            // Enemy 0 stays at 60, so the first mine hit only once, and no mine is left active.
            Frames(260);
            Assert.Equal(60, enemies[0].Life);
            Assert.Equal(60, enemies[1].Life);
            Assert.DoesNotContain(Engine.Active(), g => g.GetComponent<Mine>() != null);
        }

        [Fact]
        public void ShotGunFiresFiveShellsForThePlayerAndThreeForEnemies()
        {
            // The change in the count of active Bullet objects before and after one Shoot gives
            // the shells per shot: 5 for TR4 and 3 for EN2.
            var enemy = Disarm(new Vector3(0, 0, 15));
            foreach (var type in new[] { TurretTypes.TR4, TurretTypes.EN2 })
            {
                var shotGun = Mount(type);
                shotGun.Target = enemy;
                var before = Engine.Active().Count(g => g.GetComponent<Bullet>() != null);
                shotGun.Shoot();
                Assert.Equal(type == TurretTypes.TR4 ? 5 : 3, Engine.Active().Count(g => g.GetComponent<Bullet>() != null) - before);
            }
        }

        [Fact]
        public void SniperRayHitsTheFirstBoxFromInsideItsOwnCarAndSparesItsSide()
        {
            // One shot takes the enemy at 15 down to 85. The ray ends near z 13, short of the
            // enemy's centre.
            var enemies = Enemies(new Vector3(0, 0, 15), new Vector3(0, 0, 30));
            var enemy = enemies[0];
            var sniper = (SnipperTurret)Mount(TurretTypes.TR6);
            sniper.Target = enemy;
            sniper.Shoot();
            Assert.Equal(85, enemy.Life);
            Assert.Equal(13, sniper.GetComponent<LineRenderer>().GetPosition(1).z, 1);

            // A gold pickup at 8 between the sniper and the enemy blocks the second shot.
            PowerUp<Gold>(new Vector3(0, 0, 8));
            sniper.Shoot();
            Assert.Equal(85, enemy.Life);

            // The sniper is moved inside enemy 1's car with that enemy as Parent and is aimed at
            // the player through enemy 0. Enemy 0 keeps its life, since it is on the sniper's own
            // side.
            sniper.transform.position = enemies[1].transform.position;
            sniper.Parent = enemies[1];
            sniper.Target = Player;
            sniper.Shoot();
            Assert.Equal(85, enemy.Life);
        }

        [Fact]
        public void NukeHitsEnemiesUpToItsRadius()
        {
            // The enemy at 15 drops to 0 while the one at 15.5 is untouched.
            var enemies = Enemies(new Vector3(15, 0, 0), new Vector3(0, 0, -15.5f));
            PowerUp<Nuke>(Vector3.zero);
            Frames(2);

            Assert.Equal(0, enemies[0].Life);
            Assert.Equal(100, enemies[1].Life);
        }

        [Fact]
        public void HealthHealsUpToMaxLifeAndGoldAddsAGem()
        {
            Disarm(new Vector3(100, 0, 100));
            // Losing 40 from 75 leaves 35, and a health pickup brings the player to 65. A second
            // pickup stops at 75 instead of 95.
            Player.Life -= 40;
            PowerUp<Health>(Vector3.zero);
            Frames(2);
            Assert.Equal(65, Player.Life);
            PowerUp<Health>(Vector3.zero);
            Frames(2);
            Assert.Equal(75, Player.Life);

            var gold = DataManager.Instance.CurrentData.Gold;
            PowerUp<Gold>(Vector3.zero);
            Frames(2);
            // Gold adds one gem, and neither pickup leaves an entry in ActivePoweUps.
            Assert.Equal(gold + 1, DataManager.Instance.CurrentData.Gold);
            Assert.Empty(Manager.Instance.ActivePoweUps);
        }

        [Fact]
        public void FreezerStopsEnemiesUntilItExpires()
        {
            // With speed 4 the enemy would move, but its position holds for 60 frames while the
            // PowerUpFreeze object is active.
            var enemy = Disarm(new Vector3(20, 0, 20));
            enemy.GetComponent<NavMeshAgent>().speed = 4;
            PowerUp<Freezer>(Vector3.zero);
            Frames(2);
            var position = enemy.transform.position;
            Frames(60);
            Assert.Equal(position, enemy.transform.position);
            Assert.True(Find("PowerUpFreeze").activeSelf);

            // By 100 frames later the effect and its indicator are gone, and the enemy moves
            // again.
            Frames(100);
            Assert.Empty(Manager.Instance.ActivePoweUps);
            Assert.Null(Find("PowerUpFreeze"));
            Frames(60);
            Assert.NotEqual(position, enemy.transform.position);
        }

        [Fact]
        public void DoublePointDoublesKillsAndPickups()
        {
            var enemy = Disarm(new Vector3(100, 0, 100));
            PowerUp<DoublePoint>(Vector3.zero);
            Frames(2);
            PowerUp<Gold>(Vector3.zero);
            Frames(2);
            enemy.Life = 0;
            Frames(1);

            // The expected total is written as three terms for the double-point pickup, the gold
            // pickup and one kill, all taken while double points is active.
            Assert.Equal(300 + 600 + 100, Manager.Instance.Points);
        }

        [Fact]
        public void RestartWithAPowerUpInEffectStartsClean()
        {
            Disarm(new Vector3(100, 0, 100));
            PowerUp<DoubleDamage>(Vector3.zero);
            Frames(2);
            Player.Life -= 100;
            Frames(2);
            // Restarting while DoubleDamage is still active must log no engine errors and must
            // leave no power-up active.
            Click("Restart");
            Frames(3);

            Assert.Empty(Engine.Errors);
            Assert.Empty(Manager.Instance.ActivePoweUps);
        }

        [Fact]
        public void DeathFlowerFiresARingOfPlayerShells()
        {
            Disarm(new Vector3(100, 0, 100));
            PowerUp<DeathFlower>(new Vector3(0, 0, 3));
            Frames(2);

            var shells = Engine.Active().Select(g => g.GetComponent<Bullet>()).Where(b => b != null).ToList();
            Assert.Equal(8, shells.Count);
            Assert.All(shells, s => Assert.False(s.IsEnemyShell));
            Assert.All(shells, s => Assert.Equal(1, s.transform.position.y, 3));
            // Dividing each direction's angle by π/4 and rounding gives eight distinct values, so
            // the eight shells go out 45 degrees apart.
            Assert.Equal(8, shells.Select(s => Mathf.Atan2(s.PlotVector.x, s.PlotVector.z)).Select(a => (int)System.Math.Round(a * 4 / Mathf.PI)).Distinct().Count());
        }

        [Fact]
        public void UntouchedPowerUpExpiresAndPowerUpBoostLengthensAnEffect()
        {
            Disarm(new Vector3(100, 0, 100));
            var gold = PowerUp<Gold>(new Vector3(50, 0, 50));
            // An untouched pickup is expected at y -100 after 305 frames and destroyed within 450
            // more.
            Frames(305);
            Assert.Equal(-100, gold.transform.position.y);
            Frames(450);
            Assert.True(gold == null);

            // A PowerUpBoost of 0.5 for Shield keeps the shield active through the pickup frame
            // plus 330 frames, and it is gone 30 frames later.
            Manager.Instance.ActiveGlobalEffects.Add(new Effect { EffectType = EffectTypes.PowerUpBoost, PowerUpType = PowerUpTypes.Shield, EffectValue = 0.5f });
            PowerUp<Shield>(Vector3.zero);
            Frames(1 + 330);
            Assert.Contains(PowerUpTypes.Shield, Manager.Instance.ActivePoweUps);
            Frames(30);
            Assert.DoesNotContain(PowerUpTypes.Shield, Manager.Instance.ActivePoweUps);
        }
    }
}
