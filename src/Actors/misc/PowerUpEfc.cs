/*
 * Bobs the object's local y around 2 on a sine wave whose phase advances 0.05 per frame, so its
 * period depends on frame rate.
 */
using UnityEngine;

namespace Assets.Logic.Actors.misc
{
    public class PowerUpEfc : MonoBehaviour {

        float phase;
    
        // Update is called once per frame
        void Update ()
        {
            var pos = gameObject.transform.localPosition;
            
            phase +=0.05f;
            pos.y =2 + (Mathf.Sin(phase));


            gameObject.transform.localPosition = pos;
        }

    }

}
