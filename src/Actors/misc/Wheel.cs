/*
 * Spins this wheel backwards about its local x axis at 500 degrees per second while the
 * BattleVehicle found on CarObj reports ISMooving.
 */
using UnityEngine;
using Assets.Logic.Actors.BattleCars;

namespace Assets.Logic.Actors.misc
{
    public class Wheel : MonoBehaviour
    {

        public GameObject CarObj;

        IBatteVehicle car { get; set; }
        // Use this for initialization
        void Start()
        {
            car = CarObj.GetComponent<BattleVehicle>();
        }

        // Update is called once per frame
        void Update()
        {
            if (car.ISMooving)
            {
                gameObject.transform.Rotate(-500 * Vector3.right * Time.deltaTime);
            }

        }
    }

}
