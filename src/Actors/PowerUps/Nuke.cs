using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Shells;
using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Power up class
    /// </summary>
    public class Nuke :BasePowerUp
    {
        //Power up radius area
        public float Radius;
        //Power up damage value
        public int Damage;
        //Prefab do efeito de explosão
        public GameObject ExplodeEffect;

        /// <summary>
        /// Fire up power up logic
        /// </summary>
        /// <param name="obj">Target game object to manipulate</param>
        public override void FireUpPowerUp(GameObject obj)
        {
            // The explosion effect is optional; damage applies with or without it.
            if (ExplodeEffect != null)
            {
                GameObject newEffect = (GameObject)Instantiate(ExplodeEffect);
                newEffect.transform.position = this.gameObject.transform.position;
            }

            base.FireUpPowerUp(obj);
            //Apply damage in vehicles
            foreach (IBatteVehicle vehicle in Manager.Instance.Enemies)
            {
                if (Vector3.Distance(this.gameObject.transform.position, vehicle.GO.transform.position) <= Radius)
                {
                    // Distance is measured from the pickup's position with an inclusive boundary,
                    // so a vehicle at exactly Radius is hit.
                    vehicle.Life -= Damage;
                }
            }
        }
    }
}
