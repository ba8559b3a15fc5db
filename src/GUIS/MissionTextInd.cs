/*
 * Shows mission progress as SetValue/GoalValue, such as 3/10, rewriting the text only when
 * SetValue changes.
 */
using Assets.Logic.Data;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Increments the count of mission, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class MissionTextInd : BaseGUI
    {
        private int lastUpdatedValue { get; set; }
         void Start()
        {
            // -1 makes the first Update write the text unless SetValue is itself -1. A change to
            // GoalValue alone does not trigger a rewrite.
            lastUpdatedValue = -1;

            
        }
         void Update()
         {
             if (Manager.Instance.CurrentMission.SetValue != lastUpdatedValue)
             {

                 gameObject.GetComponent<Text>().text = string.Format("{0}/{1}",
                     Manager.Instance.CurrentMission.SetValue,
                     Manager.Instance.CurrentMission.GoalValue);
                 lastUpdatedValue = Manager.Instance.CurrentMission.SetValue;
             }
           

        }
    }
}
