/*
 * Checks by pattern whether a string is a single email address; a null string makes Regex throw.
 */
using System.Text.RegularExpressions;

namespace MelbeTor.Helpers
{
	public static class RegexUtilities
	{
		public static bool IsValidEmail (string email)
		{
			string strRegex = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";

			if (Regex.IsMatch (email, strRegex)) {
				// The pattern is unanchored, so IsMatch also accepts extra text around an address;
				// removing every match and requiring nothing left over rejects that.
				if (Regex.Replace (email, strRegex, string.Empty).Length == 0) {
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}
	}
}
