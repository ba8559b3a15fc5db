/*
 * Scales a bar's width and colour to the player's life ratio, redrawing only when life has changed
 * since the last redraw. MissionBar reuses it by overriding Init and HandleUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Describes the life function, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class LifeBar : BaseGUI
    {
        /// <summary>
        /// Gets or sets the initial size.
        /// </summary>
        /// <value>
        /// The initial size.
        /// </value>
        public Vector2 initialSize { get; set; }
        private float lastUpdatedLife { get; set; }
        void Start()
        {
            Init();

        }

        public virtual void Init()
        {
            // The full width is captured once at Start; every later width is this value times the
            // ratio.
            initialSize = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        }

        void Update()
        {
            HandleUpdate();
        }

        public virtual void HandleUpdate()
        {
            if (Manager.Instance.Player.Life != lastUpdatedLife)
            {
                // For example, life 30 of 120 gives 0.25: the width becomes a quarter of the
                // initial width and the colour a quarter of the way from LowColor to HighColor.
                float ratio = Manager.Instance.Player.Life / Manager.Instance.Player.MaxLife;
                this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(initialSize.x * ratio, initialSize.y);
                this.gameObject.GetComponent<Image>().color = Color.Lerp(LowColor, HighColor, ratio);
                lastUpdatedLife = Manager.Instance.Player.Life;
            }
        }
        public Color HighColor;
        public Color LowColor;
    }
}
