namespace MLRuntime
{
    /// <summary>
    /// The suite's language switch: windows hook LanguageChanged to re-read their texts.
    /// Only the members the parts call are written.
    /// </summary>
    public static class MLRuntime
    {
        public delegate void LanguageChangedDelegate();

        public static event LanguageChangedDelegate LanguageChanged;
    }
}
