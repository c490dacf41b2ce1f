/// <summary>
/// The app's current language. Every instance reads the one current value, 0 until one is set.
/// </summary>
public class SetLang_text
{
	static int currentLang;

	public int langIntSet
	{
		get { return currentLang; }
		set { currentLang = value; }
	}
}
