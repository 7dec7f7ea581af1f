/// <summary>
/// Turns every underscore in text into a dash; other characters stay.
/// </summary>
public class StringUtils
{
	public static string replaceUnderscoreWithDashes(string text)
	{
		return text.Replace("_", "-");
	}
}
