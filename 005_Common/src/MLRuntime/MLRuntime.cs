namespace MLRuntime
{
    /// <summary>
    /// The language-change notice the forms hook their ml_UpdateControls to (only the members 010 uses).
    /// </summary>
    public static class MLRuntime
    {
        public delegate void LanguageChangedDelegate();
        public static event LanguageChangedDelegate LanguageChanged;
    }
}
