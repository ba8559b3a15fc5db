/*
 * Shows the match points in every frame where they change. The points get a localized new-record
 * prefix once they exceed a stored best that is above zero.
 */
using Assets.Logic.Data;
using Assets.Logic.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Shows the gamer scores, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class PointText : BaseGUI
    {
        /// <summary>
        /// Starts at 0, so the text is first written only when the points differ from 0.
        /// </summary>
        private int lastUpdatedPoint { get; set; }

        void Update()
        {
            if (Manager.Instance.Points != lastUpdatedPoint)
            {
                // With no stored best (0), no record is claimed. Best 0 with 50 points shows just
                // 50, while best 40 with 50 points shows the record text.
                if (Manager.Instance.Points > DataManager.Instance.CurrentData.MaxPoints
                    && DataManager.Instance.CurrentData.MaxPoints > 0)
                {

                    gameObject.GetComponent<Text>().text = string.Format("{0}! {1}",
                        i18N.Instance.Labels.NewRecord,
                        Manager.Instance.Points.ToString());
                }
                else
                {
                    gameObject.GetComponent<Text>().text = Manager.Instance.Points.ToString();
                }
                lastUpdatedPoint = Manager.Instance.Points;
            }

        }
    }
}
