/*
 * Holds the active label set behind a lazily created singleton. It starts with English labels, and
 * callers can replace them at runtime through the Labels setter.
 */
namespace Assets.Logic.Globalization
{
    public class i18N
    {
        private static i18N instance;

        private i18N()
        {
            Labels = new EnglishLabels();
        }

        public ILangugage Labels { get; set; }

        public static i18N Instance
        {
            get
            {
                instance = instance ?? new i18N();
                return instance;
            }
        }
    }
}
