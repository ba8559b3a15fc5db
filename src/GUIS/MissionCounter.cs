using Assets.Logic.Data;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.Globalization;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Counts the missions that are complated , Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class MissionCounter : BaseGUI
    {
        // Use this for initialization
        void Start()
        {
            // The format gets the level index and the total, LevelLimit.
            string lvlText =  string.Format(i18N.Instance.Labels.MissionIndex, DataManager.Instance.LevelIndex, DataManager.LevelLimit);
            // Once every mission is done, the index text is replaced by the all-complete label.
            if(DataManager.Instance.IsAllMissionsComplated)
                lvlText = i18N.Instance.Labels.AlllevelsComplated;
            gameObject.GetComponent<Text>().text = lvlText;
        }
    }
}
