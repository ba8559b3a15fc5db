using Assets.Logic.Data;
using UnityEngine;
using UnityEngine.UI;

using Assets.Logic.Globalization;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// The text function for missions, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class MissionText : BaseGUI
    {
        void Start()
        {
            // The mission's ToString supplies the text.
            gameObject.GetComponent<Text>().text = Manager.Instance.CurrentMission.ToString();
            Manager.Instance.CurrentMission.OnMissionComplate +=
                new Mission.OnComplate(CurrentMission_OnMissionComplate);
        }

        void OnDestroy()
        {
            // Unsubscribed so that a text of an earlier level does not pay the gems again.
            Manager.Instance.CurrentMission.OnMissionComplate -=
                new Mission.OnComplate(CurrentMission_OnMissionComplate);
        }

        void CurrentMission_OnMissionComplate()
        {
            // Adds 2 gold on completion; the message uses the same 2.
            DataManager.Instance.CurrentData.Gold += 2;
            gameObject.GetComponent<Text>().text = string.Format(i18N.Instance.Labels.MissionComleted, 2); 
        }
        void Update()
        {

        }
    }
}
