/*
 * Returns the input with its first character uppercased, and throws ArgumentException for null or
 * empty input.
 */
using System;
using System.Linq;

public class DRStringUtil
{
	public static string FirstCharToUpper(string input)
	{
		if (String.IsNullOrEmpty(input))
			throw new ArgumentException("ARGH!");

		char c = input.First();

		return c.ToString().ToUpper() + input.Substring(1);
	}
}
