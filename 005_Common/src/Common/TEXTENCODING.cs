namespace Common
{
    /// <summary>
    /// Encoding of a text file handled by the native CTextFile library; marshalled as I4, so the
    /// library takes its values from this enum. UNICODE is Windows' name for UTF-16 LE.
    /// </summary>
    public enum TEXTENCODING
    {
        TEXTENCODING_INVALID = -1,
        ANSI = 0,
        UNI16_BE = 1,
        UNI16_LE = 2,
        UTF_8 = 3,
        UNICODE = UNI16_LE
    }

    /// <summary>
    /// The kind of session archived in the case database.
    /// </summary>
    public enum SessionType
    {
        Polygraph,
        DORTAVIK,
        HARM
    }
}
