namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	/// <summary>
	/// Every member is given the value 0.
	/// </summary>
	public enum SplitmixFxMode
	{
		Off = 0,
		HorizontalBorder = 0,
		VerticalBorder = 0,
		Mix = 0
	}
}
