namespace MLRuntime
{
    /// <summary>
    /// The runtime language switch: forms subscribe to LanguageChanged to relabel their controls
    /// when the interface language changes.
    /// </summary>
    public class MLRuntime
    {
        public delegate void LanguageChangedDelegate();

        public static event LanguageChangedDelegate LanguageChanged;
    }
}
