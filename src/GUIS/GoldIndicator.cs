using Assets.Logic.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Show the amount of gold on the screen, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class GoldIndicator : BaseGUI
    {
        // Use this for initialization
        void Start()
        {
            BindData();
        }
        /// <summary>
        /// Gets the gold amount and updates label text.
        /// </summary>
        public void BindData()
        {
            // Called again by GameOverMenu after gold can change; Start alone shows only the value
            // at load.
            gameObject.GetComponent<Text>().text = DataManager.Instance.CurrentData.Gold.ToString();
        }

        void OnBecameVisible()
        {
        }


    }
}
