/*
 * Shows a localized high-score line only when a best score above zero is stored; otherwise the
 * label stays hidden.
 */
using Assets.Logic.Data;
using Assets.Logic.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Show the user highscore, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class HighScoreLabel : BaseGUI
    {
        // Use this for initialization
        void Start()
        {
            // Hidden first, so a best score of 0 or below leaves no label at all.
            gameObject.SetActive(false);
            if (DataManager.Instance.CurrentData.MaxPoints > 0)
            {
                gameObject.SetActive(true);
                gameObject.GetComponent<Text>().text = 
                    string.Format("{0}: {1}", 
                        i18N.Instance.Labels.HighScore, DataManager.Instance.CurrentData.MaxPoints);
            }
        }


    }
}
