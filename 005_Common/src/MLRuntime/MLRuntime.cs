namespace MLRuntime
{
    /// <summary>
    /// The language runtime the forms subscribe to: LanguageChanged tells them to reload their
    /// texts after the user interface language changed.
    /// </summary>
    public class MLRuntime
    {
        public delegate void LanguageChangedDelegate();

        public static event LanguageChangedDelegate LanguageChanged;
    }
}
