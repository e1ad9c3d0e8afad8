/*
 * Throws when no public static string field of a type holds a given value, so string constants can
 * be checked against their declaring class; every call is compiled away unless SPIRIT_BUBBLES_CI
 * is defined.
 */
using System.Diagnostics;
using UnityEngine;

namespace alsanor.spiritbubbles
{
	public static class StringConstantsHelper
	{

		[Conditional("SPIRIT_BUBBLES_CI")]
		public static void AssertThatMatchingFieldExists(System.Type type, string fieldValue)
		{
			var fields = type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
			foreach (var field in fields)
			{
				// Fields that are not strings become null here and are skipped.
				var value = field.GetValue(null) as string;
				if (value != null && value == fieldValue)
				{
					return;
				}
			}
			throw new UnityException(string.Format("Field with value {0} not found in class {1}", fieldValue, type.ToString()));
		}
	}
}
