namespace PDFConversionUtility
{
    /// <summary>The conversion's steps, stored as 0, 1, 2 in Settings.CurrentStep.</summary>
    public enum ProgramSteps
    {
        EnumerateFiles = 0,
        ProcessFiles = 1,
        Finished = 2
    }
}
