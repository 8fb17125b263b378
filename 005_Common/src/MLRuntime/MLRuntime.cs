namespace MLRuntime
{
    /// <summary>
    /// The suite's language-change notice: forms hook LanguageChanged to redraw their texts.
    /// </summary>
    public static class MLRuntime
    {
        public delegate void LanguageChangedDelegate();

#pragma warning disable 67
        public static event LanguageChangedDelegate LanguageChanged;
#pragma warning restore 67
    }
}
