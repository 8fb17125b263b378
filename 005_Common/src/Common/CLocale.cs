using System.Globalization;
using System.Threading;

namespace Common
{
    // ' Keep the current culture location settings then set and restore the en-US
    // ' so numbers are passed in decimal format XX.XXXXXX then restore current
    public class CLocale
    {
        private CultureInfo _PreferredCulture;
        private CultureInfo _CurrentCulture;

        public static string CurrentCulture
        {
            get
            {
                return Thread.CurrentThread.CurrentCulture.ToString();
            }
        }

        public CLocale()
        {
            _PreferredCulture = new CultureInfo("en-US");
            // Captured once at construction, so RestoreCurrentCulture returns to the culture
            // active when this object was built, not when SetPreferredCulture was last called.
            _CurrentCulture = Thread.CurrentThread.CurrentCulture;
        }

        public void SetPreferredCulture()
        {
            // Culture is per thread, so only the calling thread switches to dot-decimal
            // formatting; other threads keep theirs.
            Thread.CurrentThread.CurrentCulture = _PreferredCulture;
        }
        public void RestoreCurrentCulture()
        {
            Thread.CurrentThread.CurrentCulture = _CurrentCulture;
        }

        public void SetDecimalCharacter(string character)
        {
            Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator = character;
        }


    }

}
