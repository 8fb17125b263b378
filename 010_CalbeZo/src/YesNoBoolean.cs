/*
 * Converts between booleans and the strings "Yes" and "No", accepting either word in any letter
 * case when parsing.
 */
namespace CalbeZo
{
	/// <summary>
	/// Yes or no variables used by OSS
	/// </summary>
	public class YesNoBoolean
	{
		public static string Yes { get { return "Yes"; } }
		public static string No { get { return "No"; } }
		public static bool NoAsBool { get { return false; } }
		public static bool YesAsBool { get { return true; } }

		public static string ToString (bool yesNo)
		{
			if (yesNo) return Yes;
			else return No;
		}

		public static bool Parse (string yesNo)
		{
			// Passing true to string.Compare ignores case, so "yes", "YES" and "Yes" all give
			// true; any other text, including empty or null, throws ArgumentException.
			if (string.Compare(yesNo, Yes, true) == 0) return true;
			else if (string.Compare(yesNo, No, true) == 0) return false;
			else throw new System.ArgumentException("Cannot parse \"" + yesNo + "\" into a Bool with YesNoBoolen.Parse()");
		}
	}
}
