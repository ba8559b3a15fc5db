using Assets.Logic.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// A gui object that is container for mission information Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class MissionGUI : BaseGUI
    {
        // Use this for initialization
        void Start()
        {
            // The mission panel shows only while missions remain.
            gameObject.SetActive(!DataManager.Instance.IsAllMissionsComplated);
        }

       
    }
}
