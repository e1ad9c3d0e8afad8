/*
 * Short static aliases that forward key formatting and number formatting to LocalizationService.
 */
namespace alsanor.spiritbubbles {
	public static class L {
		public static string Format(string key, params object[] parameters) {
			return LocalizationService.Format(key, parameters);
		}

	    public static string FormatNumber(int number) {
	        return LocalizationService.FormatNumber(number);
	    }
	}
}
