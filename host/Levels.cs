/*
 * Builds the objects and components for three scene ids, under the names the game's scripts look
 * up. Register hands each id a builder; the Garage id gets Title. The builders share a few
 * helpers. Make creates a named object with components under an optional parent. Ui adds a sized
 * RectTransform, and Text and Button add a Text, or a Button with one listener, on top. Vehicles,
 * turrets, shells, power-ups and boxes are first built as root objects and then passed to
 * Engine.MakePrefab. Scene scripts receive them through public fields, and every texture set here
 * is the one shared 1x1 texture.
 */
using System;
using System.Linq;
using Assets.Logic.Actors;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Cameras;
using Assets.Logic.Actors.misc;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Actors.Shells;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.GUIS;
using Assets.Logic.GUIS.Toastz;
using Assets.Logic.Scene;
using Assets.Logic.Velnefen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds what the game's scenes hold, under the names the scripts look up and wired as the
    /// scenes wire them; art is a blank texture.
    /// </summary>
    public static class Levels
    {
        /// <summary>
        /// A single 1x1 texture shared by every texture field set in this class: the joystick
        /// images, the store's purchased image and all fields filled by Blank.
        /// </summary>
        private static readonly Texture2D blank = new Texture2D(1, 1);

        /// <summary>
        /// Program calls this before its first Engine.LoadLevel, so all three builders are
        /// registered before any level is loaded.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterLevel((int)Scenes.Garage, Title);
            Engine.RegisterLevel((int)Scenes.DeathMatch, DeathMatch);
            Engine.RegisterLevel((int)Scenes.Armory, Armory);
        }

        private static void Title()
        {
            Make("MainMenu", null, typeof(MainMenu));
            Make("Garage", null, typeof(Camera), typeof(Garage));
        }

        private static void Armory()
        {
            // The canvas is 800x480, matching the Screen size Program sets. It carries
            // TurretArmory, whose fields most of the steps below fill in.
            var canvas = Ui("Canvas", null, 800, 480, typeof(TurretArmory));
            // Blank runs with T as TurretArmory, so only public fields of exactly type Texture on
            // that type get the blank texture.
            var armory = Blank(canvas.GetComponent<TurretArmory>());
            armory.Container = Ui("Container", canvas.transform, 450, 150);
            armory.VehicleContainer = Ui("VehicleContainer", canvas.transform, 700, 150);
            armory.TurretBox = TurretBoxPrefab();
            // VehicleBox is built at the root, and its Text and Selector children are attached
            // before MakePrefab runs on it.
            var vehicleBox = Ui("VehicleBox", null, 120, 100, typeof(RawImage), typeof(VehicleBox));
            Text("Text", vehicleBox.transform);
            // Selector starts inactive, both here and in TurretBoxPrefab.
            Ui("Selector", vehicleBox.transform, 120, 100).SetActive(false);
            armory.VehicleBox = Engine.MakePrefab(vehicleBox);
            armory.InfoText = Text("InfoBox", canvas.transform, typeof(InfoTextOBJ));
            armory.TurrentInfoText = Text("TurrentInfoText", canvas.transform);
            armory.PlayerInfotex = Text("PlayerInfotex", canvas.transform);
            armory.LoadScreen = Ui("LoadScreen", canvas.transform, 800, 480);
            armory.LoadScreen.SetActive(false);
            // The lambdas capture armory, so each click calls ChangePage with -1 or +1 on the same
            // component.
            armory.prevBtn = Button("PrevBtn", canvas.transform, () => armory.ChangePage(-1));
            armory.nextBtn = Button("NextBtn", canvas.transform, () => armory.ChangePage(1));
            Button("RunMatch", canvas.transform, armory.RunMatch);
            Button("Delete", canvas.transform, armory.Delete);
            Button("Unlock", canvas.transform, armory.UnlockItem);
            Toast(canvas.transform);

            armory.StoreWindow = Ui("StoreWindow", canvas.transform, 600, 300, typeof(AndroidStoreWindow));
            var store = armory.StoreWindow.GetComponent<AndroidStoreWindow>();
            // Products keep their array order, and Select's index names the boxes: the id at index
            // 1, Prod2ID, gives "Pack2". ToArray builds all three boxes now, under StoreWindow.
            store.Boxes = new[] { SoomlaGS.Prod1ID, SoomlaGS.Prod2ID, SoomlaGS.Prod3ID }.Select((id, i) =>
            {
                var box = Ui("Pack" + (i + 1), armory.StoreWindow.transform, 150, 150, typeof(RawImage), typeof(MarketItemBox));
                box.GetComponent<MarketItemBox>().MarketItemID = id;
                box.GetComponent<MarketItemBox>().PurchasedTexture = blank;
                return box;
            }).ToArray();
            // Hide and Show are bound as method groups on the store component found above, so both
            // buttons act on that one instance.
            Button("CloseStore", armory.StoreWindow.transform, store.Hide);
            Button("StoreBtn", canvas.transform, store.Show);
            Ui("PleaseWait", canvas.transform, 200, 50);

            Text("GoldInfo", canvas.transform, typeof(GoldIndicator));
            Text("HighScoreLabel", canvas.transform, typeof(HighScoreLabel));
            Text("MissionCounter", canvas.transform, typeof(MissionCounter));
            MissionInfo(canvas.transform);
            // The ad viewer sits at the root, outside the canvas, with a fixed ad id.
            Make("AdViewer", null, typeof(AdViewer)).GetComponent<AdViewer>().AdID = "armory-interstitial";
        }

        private static void DeathMatch()
        {
            // One object serves as camera, audio source, joystick mapper and scene master. The
            // MainCamera tag lets Camera.main find it by tag. It sits 30 units up and 10 back from
            // the origin.
            var master = Make("Master", null, typeof(Camera), typeof(AudioSource), typeof(JoystickMapper), typeof(SceneMaster));
            master.tag = "MainCamera";
            master.transform.position = new Vector3(0, 30, -10);
            var joystick = master.GetComponent<JoystickMapper>();
            joystick.JoystickBase = joystick.JoystickTip = blank;
            joystick.TargetDistance = 10;

            var scene = master.GetComponent<SceneMaster>();
            // Four spawn points at the corners of a 40x40 square on the y = 0 plane. Set moves
            // each one's transform and yields its GameObject.
            scene.SpawnPoints = new[] { new Vector3(-20, 0, -20), new Vector3(-20, 0, 20), new Vector3(20, 0, -20), new Vector3(20, 0, 20) }
                .Select(p => Set(Make("SpawnPoint", null).transform, t => t.position = p)).ToArray();
            scene.SoundClips = new[] { new AudioClip() };
            // The second argument is the socket count: player cars TP1 to TP4 get 2, 1, 3 and 4
            // sockets, and enemies get 1 or 2.
            scene.Vehicles = new[]
            {
                Vehicle(BattleVehicles.TP1, 2), Vehicle(BattleVehicles.TP2, 1), Vehicle(BattleVehicles.TP3, 3), Vehicle(BattleVehicles.TP4, 4),
                Vehicle(BattleVehicles.EN1, 1), Vehicle(BattleVehicles.EN2, 1), Vehicle(BattleVehicles.EN3, 2),
                Vehicle(BattleVehicles.EN4, 1), Vehicle(BattleVehicles.EN5, 2), Vehicle(BattleVehicles.EN6, 2)
            };
            // The bullet and rocket prefabs are built once and shared by several turrets and by
            // DeathFlower. TR3 and TR6 get a null shell; ElectroShell and Mine are each built
            // inline for a single turret.
            var bullet = Shell(typeof(Bullet));
            var rocket = Shell(typeof(Rocket));
            scene.Turrets = new[]
            {
                Turret(TurretTypes.TR1, typeof(Turret), bullet), Turret(TurretTypes.TR2, typeof(Turret), bullet),
                Turret(TurretTypes.TR3, typeof(LaserTurret), null), Turret(TurretTypes.TR4, typeof(ShotGun), bullet),
                Turret(TurretTypes.TR5, typeof(Turret), rocket), Turret(TurretTypes.TR6, typeof(SnipperTurret), null),
                Turret(TurretTypes.TR7, typeof(Shocker), Shell(typeof(ElectroShell))), Turret(TurretTypes.TR8, typeof(Miner), Shell(typeof(Mine))),
                Turret(TurretTypes.EN1, typeof(Turret), bullet), Turret(TurretTypes.EN2, typeof(ShotGun), bullet),
                Turret(TurretTypes.EN3, typeof(Turret), bullet)
            };

            var nuke = PowerUp<Nuke>();
            nuke.Radius = 15;
            nuke.Damage = 100;
            // DeathFlower reuses the bullet prefab built above rather than a shell of its own.
            var flower = PowerUp<DeathFlower>();
            flower.ShellPref = bullet;
            flower.ShellCount = 8;
            flower.Damage = 20;
            flower.Radius = 2;
            flower.Speed = 15;
            // The list mixes .gameObject with Set's result, and both are GameObjects. Gold is the
            // only entry with no value set.
            scene.PowerUps = new[]
            {
                nuke.gameObject, flower.gameObject, PowerUp<Gold>().gameObject,
                Set(PowerUp<Shield>(), p => p.ShieldValue = 10), Set(PowerUp<DoubleDamage>(), p => p.Duration = 10),
                Set(PowerUp<Health>(), p => p.LifeValue = 30), Set(PowerUp<Freezer>(), p => p.FreezeDuration = 5),
                Set(PowerUp<DoublePoint>(), p => p.Duration = 10)
            };

            // The HUD is another 800x480 root; all in-match UI below hangs under it, including the
            // game-over menu.
            var hud = Ui("HUD", null, 800, 480);
            Bar(Ui("LifeBar", hud.transform, 200, 20, typeof(Image), typeof(LifeBar)).GetComponent<LifeBar>());
            Bar(Ui("MissionBar", hud.transform, 200, 20, typeof(Image), typeof(MissionBar)).GetComponent<LifeBar>());
            Text("PointText", hud.transform, typeof(PointText));
            Text("MissionTextInd", hud.transform, typeof(MissionTextInd));
            MissionInfo(hud.transform);
            // One notifier per listed type, named from the enum's ToString: Freeze gives
            // "PowerUpFreeze".
            foreach (var type in new[] { PowerUpTypes.Freeze, PowerUpTypes.Shield, PowerUpTypes.X2, PowerUpTypes.DoubleDamage })
            {
                Text("PowerUp" + type, hud.transform, typeof(PowerUpNotifier)).GetComponent<PowerUpNotifier>().PowerUpType = type;
            }
            Toast(hud.transform);
            Text("InfoBox", hud.transform, typeof(InfoTextOBJ));
            Text("GoldInfo", hud.transform, typeof(GoldIndicator));

            var menu = Ui("GameOverMenu", hud.transform, 600, 300, typeof(GameOverMenu));
            var over = menu.GetComponent<GameOverMenu>();
            over.TurretCounter = Text("TurretCounter", menu.transform);
            // Each TurretBoxPrefab call builds a separate prefab, so this menu and the armory do
            // not share one.
            over.TurretBox = TurretBoxPrefab();
            Button("PrevPage", menu.transform, () => over.ChangePage(-1));
            Button("NextPage", menu.transform, () => over.ChangePage(1));
            // Only Keep and LootLabel get the LootMenu tag; Trash and the other buttons keep the
            // default tag.
            Button("Keep", menu.transform, over.AddTurretToTresure).tag = "LootMenu";
            Text("LootLabel", menu.transform).tag = "LootMenu";
            Button("Trash", menu.transform, over.TrashTurret);
            Button("Restart", menu.transform, over.Restart);
            Button("MainMenu", menu.transform, over.MainMenu);
            Make("Reporter", null, typeof(Reporter), typeof(ReporterGUI));
        }

        /// <summary>
        /// Enemy or player is chosen by enum order: any value at or after EN1 counts as an enemy.
        /// The player types therefore have to be declared before EN1.
        /// </summary>
        private static GameObject Vehicle(BattleVehicles type, int sockets)
        {
            bool enemy = type >= BattleVehicles.EN1;
            var car = Make(type.ToString(), null, typeof(BoxCollider), typeof(Rigidbody), enemy ? typeof(Enemy) : typeof(PlayerVehicle));
            if (enemy)
            {
                // Only enemies get a NavMeshAgent, at speed 4.
                car.AddComponent<NavMeshAgent>().speed = 4;
            }
            car.GetComponent<BoxCollider>().size = new Vector3(3, 3, 4);
            var vehicle = car.GetComponent<BattleVehicle>();
            vehicle.vehicleType = type;
            // Sockets are named Socket0, Socket1 and so on, one per requested count. A count of 0
            // gives an empty array.
            vehicle._Scokets = Enumerable.Range(0, sockets).Select(i => Make("Socket" + i, car.transform)).ToArray();
            for (int i = 0; i < sockets; i++)
            {
                // Sockets line up along local z at 1 - i, 0.5 up: three sockets sit at z = 1, 0
                // and -1.
                vehicle._Scokets[i].transform.localPosition = new Vector3(0, 0.5f, 1 - i);
            }
            Make("Smoke", car.transform, typeof(ParticleSystem));
            Make("Flame", car.transform, typeof(ParticleSystem));
            vehicle.DusterEmitter = Make("Dust", car.transform, typeof(ParticleSystem));
            // All four wheels share the name Wheel and point back at the car. Program.Show reads a
            // child named Wheel and one named Dust from each vehicle.
            for (int i = 0; i < 4; i++)
            {
                Make("Wheel", car.transform, typeof(Wheel)).GetComponent<Wheel>().CarObj = car;
            }
            // The explosion is its own root prefab, not a child of the car.
            vehicle.Explosion = Engine.MakePrefab(Make("Explosion", null, typeof(ParticleSystem)));
            // The car becomes a prefab only after all its children are attached.
            return Engine.MakePrefab(car);
        }

        /// <summary>
        /// script must be a component type on which GetComponent&lt;Turret&gt; finds a Turret, or
        /// the next assignments fail. The object is named after the enum value, such as "TR3".
        /// </summary>
        private static GameObject Turret(TurretTypes type, Type script, GameObject shell)
        {
            var go = Make(type.ToString(), null, script, typeof(AudioSource));
            // Only the laser and sniper turrets get a LineRenderer; they are also the two passed a
            // null shell.
            if (script == typeof(LaserTurret) || script == typeof(SnipperTurret))
            {
                go.AddComponent<LineRenderer>();
            }
            go.GetComponent<Turret>().turrentType = type;
            go.GetComponent<Turret>().ShotPref = shell;
            // Shots start from a ShotPoint child at local (0, 0.5, 0.5).
            Make("ShotPoint", go.transform).transform.localPosition = new Vector3(0, 0.5f, 0.5f);
            return Engine.MakePrefab(go);
        }

        /// <summary>
        /// A shell is named after its script type, such as "Bullet", and has a trigger box collider
        /// of default size.
        /// </summary>
        private static GameObject Shell(Type script)
        {
            var go = Make(script.Name, null, typeof(BoxCollider), script);
            go.GetComponent<BoxCollider>().isTrigger = true;
            // GetComponent<Rocket> also matches a type derived from Rocket, and any such shell
            // gets radius 5.
            if (go.GetComponent<Rocket>() != null)
            {
                go.GetComponent<Rocket>().Radius = 5;
            }
            return Engine.MakePrefab(go);
        }

        private static T PowerUp<T>() where T : BasePowerUp
        {
            // Power-ups are named after their type, such as "Nuke". They get a 2x2x2 trigger box
            // and a PowerUpEfc child.
            var go = Make(typeof(T).Name, null, typeof(BoxCollider), typeof(AudioSource), typeof(T));
            go.GetComponent<BoxCollider>().isTrigger = true;
            go.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            Make("PowerUpEfc", go.transform, typeof(PowerUpEfc));
            Engine.MakePrefab(go);
            // The component returned is the one on the object built here, and the callers
            // configure it after MakePrefab has run.
            return go.GetComponent<T>();
        }

        /// <summary>
        /// Runs the setter on the component, then returns its GameObject. This lets a configured
        /// component sit inline in a GameObject array.
        /// </summary>
        private static GameObject Set<T>(T script, Action<T> set) where T : Component
        {
            set(script);
            return script.gameObject;
        }

        private static void Bar(LifeBar bar)
        {
            bar.HighColor = Color.green;
            bar.LowColor = Color.red;
        }

        private static GameObject TurretBoxPrefab()
        {
            // Blank fills the TurretBox's Texture fields. Selector and a 20x20 Mounted child start
            // inactive.
            var box = Ui("TurretBox", null, 100, 100, typeof(RawImage), typeof(TurretBox));
            Blank(box.GetComponent<TurretBox>());
            Text("Text", box.transform);
            Ui("Selector", box.transform, 100, 100).SetActive(false);
            Ui("Mounted", box.transform, 20, 20).SetActive(false);
            return Engine.MakePrefab(box);
        }

        private static void Toast(Transform parent)
        {
            var toast = Ui("Toast", parent, 400, 200, typeof(Toaster));
            Text("TxMessage", toast.transform);
            foreach (var type in new[] { BTNTypes.Yes, BTNTypes.No, BTNTypes.Ok })
            {
                // Buttons are named BtnYes, BtnNo and, as a special case, BtnOK rather than BtnOk.
                var button = Ui(type == BTNTypes.Ok ? "BtnOK" : "Btn" + type, toast.transform, 80, 40, typeof(ToastBTN), typeof(Button));
                var toastButton = button.GetComponent<ToastBTN>();
                toastButton.btnType = type;
                // Each toast button's click calls ToastConfirm on its own ToastBTN, which was
                // given its type just above.
                button.GetComponent<Button>().onClick.AddListener(toastButton.ToastConfirm);
            }
        }

        private static void MissionInfo(Transform parent)
        {
            // The armory canvas and the match HUD each get their own copy of this mission panel.
            var gui = Ui("MissionGUI", parent, 300, 100, typeof(MissionGUI)).transform;
            Text("MissionText", gui, typeof(MissionText));
            Blank(Ui("MissionICO", gui, 40, 40, typeof(RawImage), typeof(MissionICO)).GetComponent<MissionICO>());
        }

        private static GameObject Make(string name, Transform parent, params Type[] types)
        {
            // The GameObject constructor adds each listed component in order; a null parent leaves
            // the object at the root.
            var go = new GameObject(name, types);
            go.transform.parent = parent;
            return go;
        }

        private static GameObject Ui(string name, Transform parent, float width, float height, params Type[] types)
        {
            // RectTransform comes first in the list so the object is built with it, and the cast
            // on the next line depends on that.
            var go = Make(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            return go;
        }

        private static GameObject Text(string name, Transform parent, params Type[] types)
        {
            // Text objects are 200x30 and always have a Text component ahead of any extra ones.
            return Ui(name, parent, 200, 30, new[] { typeof(Text) }.Concat(types).ToArray());
        }

        private static GameObject Button(string name, Transform parent, UnityAction action)
        {
            // Buttons are 100x40 with exactly one onClick listener, the action given.
            var go = Ui(name, parent, 100, 40, typeof(Button));
            go.GetComponent<Button>().onClick.AddListener(action);
            return go;
        }

        /// <summary>
        /// Gives each texture field of the script the blank placeholder.
        /// </summary>
        private static T Blank<T>(T script)
        {
            // GetFields returns public fields only, and the type check is exact, so
            // Texture2D-typed fields are skipped. T is the static type at the call, not the
            // runtime type.
            foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(Texture)))
            {
                field.SetValue(script, blank);
            }
            return script;
        }
    }
}
