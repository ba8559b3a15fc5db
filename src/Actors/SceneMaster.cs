/*
 * Sets up and runs a battle scene. Start plays a random clip and builds the player's vehicle from
 * the saved data by matching prefab types. It then mounts the vehicle's turrets on the prefab's
 * sockets, hands the vehicle to Manager and the joystick, and starts the waves. Wave runs at once
 * and then every 3 seconds; each call spawns at most one enemy while the enemies' total
 * BattleValue is below a budget that grows with waveCount. Each spawned enemy gets random turrets
 * and a pre-destroy handler that may drop a power-up where it died.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Assets.Logic.Actors.Turrets;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Utils;
using Assets.Logic.Data;
using Assets.Logic.Actors.BattleCars;

namespace Assets.Logic.Actors
{
    #region SceneMaster Behaviour
    public class SceneMaster : MonoBehaviour
    {

        public GameObject[] SpawnPoints;
        public GameObject[] PowerUps;
        public AudioClip[] SoundClips;
        public GameObject[] Vehicles;
        public GameObject[] Turrets;

        #region Behaviors

        #region Wave Members
        public int waveValue
        {
            get
            {
                // The budget grows by 3 per wave: waveCount 0 allows 3, and waveCount 2 allows 9.
                return (waveCount+1) * 3;
            }
        }

  
        public int waveCount
        {
            get;
            set;
        }

        #endregion

        void OnGUI()
        {
        }

        void Start()
        {

            gameObject.GetComponent<AudioSource>().clip = SoundClips.ElementAt((new System.Random().Next(SoundClips.Count())));
            gameObject.GetComponent<AudioSource>().Play();
            PlayerData data = DataManager.Instance.CurrentData;
            // First throws if no prefab has the saved VehicleType, so each stored type needs a
            // matching prefab in Vehicles.
            GameObject prefabVehicle = Vehicles.First(d => ((IBatteVehicle)d.GetComponent(typeof(IBatteVehicle))).VehicleType == data.Vehicle.VehicleType);
            IBatteVehicle prefabVehicleComp = (IBatteVehicle)prefabVehicle.GetComponent(typeof(IBatteVehicle));

            GameObject vehicle = (GameObject)Instantiate(prefabVehicle);
            vehicle.transform.position = new Vector3(0, 0, 0);

            // Values copied here are in place before the new instance's Start runs Init.
            InterfaceMapper.Map<IBatteVehicle>(data.Vehicle, (IBatteVehicle)vehicle.GetComponent(typeof(IBatteVehicle)));
            
            IBatteVehicle vehicleComp = (IBatteVehicle)vehicle.GetComponent(typeof(IBatteVehicle));
            // Set after the mapping, so the copied data cannot mark the player as an enemy.
            vehicleComp.IsEnemy = false;

            for (int i = 0; i < prefabVehicleComp.Sockets.Count(); i++)
            {
                // Socket indexes with no matching turret are left empty, and turrets whose index
                // is past the prefab's socket count are never built.
                ITurret targetTurret = data.Vehicle.Turrets.FirstOrDefault(d => d.SocketIndex == i);
                if (targetTurret != null)
                {
                    GameObject prefabTurret = this.Turrets.First(d => ((ITurret)d.GetComponent(typeof(ITurret))).TurretType == targetTurret.TurretType);
                    GameObject turret = (GameObject)Instantiate(prefabTurret);
                    turret.transform.parent = vehicle.transform;
                    turret.transform.localPosition = prefabVehicleComp.Sockets[i].transform.localPosition;
                    targetTurret.Parent = vehicleComp;
                    InterfaceMapper.Map<ITurret>(targetTurret, (ITurret)turret.GetComponent(typeof(ITurret)));
                }
            }

            Manager.Instance.Player = vehicleComp;
            gameObject.GetComponent<JoystickMapper>().ControlTarget = vehicle;
            // The speed is copied once here, so later changes to the player's Speed do not reach
            // the JoystickMapper.
            gameObject.GetComponent<JoystickMapper>().MoveSpeed = Manager.Instance.Player.Speed;

            Wave();
            InvokeRepeating("Wave", 3, 3);
        }

        public void Wave()
        {
            if (Manager.Instance.Enemies.Sum(d=>d.BattleValue) < waveValue)
            {
                
                // Returning here also skips the waveCount increment, so the budget stops growing
                // once the player is dead.
                if (Manager.Instance.Player.Life <= 0)
                {
                    return;
                }

                System.Random rnd = new System.Random();
                // Keeps enemy types whose WaveLimit is at most waveCount: a WaveLimit of 4 first
                // appears at waveCount 4.
                var data = DataManager.Instance.Vehicles.Where(d => d.IsEnemy && !(d.WaveLimit > waveCount));

                var randomItem = data.ElementAt(rnd.Next(data.Count()));
                Vector3 playerPosition = Manager.Instance.Player.GO.transform.position;
                // Sorted farthest first, and Take drops only the nearest point. With 4 points, 3
                // remain and the index is drawn from 0 to 1, so one of the two farthest is used.
                var spawnPointsByDistance = SpawnPoints.OrderByDescending(d => Vector3.Distance(d.transform.position, playerPosition));
                List<GameObject> possibleSpawnPoints = spawnPointsByDistance.Take(SpawnPoints.Length - 1).ToList();
                
                Vector3 spawnPoint = possibleSpawnPoints[rnd.Next(possibleSpawnPoints.Count-1)].transform.position;

                spawn(randomItem, spawnPoint);


            }
            // Counts calls rather than spawns, so it also grows while the budget is already met.
            waveCount++;
        }
        #endregion

        #region Enemy Members
        /// <summary>
        /// Picks cnt random enemy turrets with sequential SocketIndex values. Each pick is a copy
        /// of the DataManager object, so a turret picked twice keeps both sockets.
        /// </summary>
        private List<ITurret> getEnemyTurrets(int cnt)
        {
            System.Random rnd = new System.Random();
            var data = DataManager.Instance.Turrets.Where(d => d.IsEnemyTurret);
            List<ITurret> result = new List<ITurret>();
            for(int i =0;i<cnt;i++)
            {
                var turret = new CompactTurret();
                InterfaceMapper.Map<ITurret>(data.ElementAt(rnd.Next(data.Count())), turret);
                turret.SocketIndex = result.Count;
                result.Add(turret);
            }
            return result;
        }

        private void spawn(IBatteVehicle vehicleData, Vector3 position)
        {
            GameObject prefabVehicle = Vehicles.First(d => ((IBatteVehicle)d.GetComponent(typeof(IBatteVehicle))).VehicleType == vehicleData.VehicleType);

            GameObject vehicle = (GameObject)Instantiate(prefabVehicle);
            vehicle.transform.position = position;

            IBatteVehicle prefabVehicleComp = (IBatteVehicle)prefabVehicle.GetComponent(typeof(IBatteVehicle));

            //enemy vehicles get a random turret set, one per socket
            vehicleData.Turrets = getEnemyTurrets(prefabVehicleComp.Sockets.Count());

            InterfaceMapper.Map<IBatteVehicle>(vehicleData, (IBatteVehicle)vehicle.GetComponent(typeof(IBatteVehicle)));

            IBatteVehicle vehicleComp = (IBatteVehicle)vehicle.GetComponent(typeof(IBatteVehicle));
            vehicleComp.IsEnemy = true;
            //Add Turret to Vehicle
            for (int i = 0; i < prefabVehicleComp.Sockets.Count(); i++)
            {
                // getEnemyTurrets numbered the turrets from 0 to the socket count minus 1, one for
                // each index this loop looks up.
                ITurret targetTurret = vehicleComp.Turrets.FirstOrDefault(d => d.SocketIndex == i);
                if (targetTurret != null)
                {
                    GameObject prefabTurret = this.Turrets.First(d => ((ITurret)d.GetComponent(typeof(ITurret))).TurretType == targetTurret.TurretType);
                    GameObject turret = (GameObject)Instantiate(prefabTurret);
                    turret.transform.parent = vehicle.transform;
                    turret.transform.localPosition = prefabVehicleComp.Sockets[i].transform.localPosition;
                    targetTurret.Parent = vehicleComp;
                    InterfaceMapper.Map<ITurret>(targetTurret, (ITurret)turret.GetComponent(typeof(ITurret)));
                }
            }

            // Only enemies spawned here get this handler, so their deaths are the ones that can
            // drop power-ups.
            vehicleComp.OnpreDestroy += new DlgOnPreDestroy(vehicleComp_OnpreDestroy);
        }

        void vehicleComp_OnpreDestroy(GameObject obj)
        {
            // The highest PowerUpTypes value plus one sets the range for a random type. Any drawn
            // value needs a prefab with that type in PowerUps, or First throws.
            int allEnumCount = (int)Enum.GetValues(typeof(PowerUpTypes)).Cast<PowerUpTypes>().Max()+1;

            System.Random rnd = new System.Random();

            // Drops a power-up about 31% of the time (0 to 30 of 100). About 21% of drops are
            // forced to Gold.
            if (rnd.Next(100) <= 30)
            {
                int rndEnum = rnd.Next(allEnumCount);
                if (rnd.Next(100) <= 20)
                {
                    rndEnum = (int)PowerUpTypes.Gold;
                }
                GameObject prefabPowerUp = PowerUps.First(d => (int)((IPowerUp)d.GetComponent(typeof(IPowerUp))).PowerUpType == rndEnum);
                // OnpreDestroy fires before the vehicle is removed, so its position is still
                // readable for the drop.
                Instantiate(prefabPowerUp, obj.transform.position, Quaternion.identity);
            }

        }
        #endregion

        void Update()
        {
           
        }
        #endregion
    }
}
