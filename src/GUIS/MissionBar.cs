/*
 * Reuses LifeBar's bar sizing to show the current mission's progress, SetValue against GoalValue,
 * capped at a full bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Shows the progress of the current mission. Implements <see cref="Assets.Logic.GUIS.LifeBar" />
    /// </summary>
    public class MissionBar : LifeBar
    {
        private float lastSetValue
        {
            get;
            set;
        }
        public override void HandleUpdate()
        {
           // Once the last drawn value reaches the goal, the bar stops redrawing and stays full.
           if (Manager.Instance.CurrentMission.SetValue != lastSetValue
                && lastSetValue < Manager.Instance.CurrentMission.GoalValue)
            {
                // For example, 7 of a goal of 5 gives 1.4, which is clamped to 1 so the bar never
                // grows past its initial width.
                float ratio = ((float)Manager.Instance.CurrentMission.SetValue / Manager.Instance.CurrentMission.GoalValue);
                if (ratio > 1f)
                {
                    ratio = 1f;
                }
                this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(initialSize.x * ratio, initialSize.y);
                this.gameObject.GetComponent<Image>().color = Color.Lerp(LowColor, HighColor, ratio);
                lastSetValue = Manager.Instance.CurrentMission.SetValue;
            }
        }

        public override void Init()
        {
            base.Init();
            // -1 forces a redraw on the first frame unless SetValue is itself -1.
            lastSetValue = -1f;
        }
    }


}
