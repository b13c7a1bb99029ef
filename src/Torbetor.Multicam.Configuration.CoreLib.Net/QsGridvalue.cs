/*
 * Grid sources: Recorder1 to Recorder6 are 0 to 5, Player1 to Player6 are 6 to 11, and ChannelNone
 * is 12.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum QsGridvalue
	{
		Recorder1,
		Recorder2,
		Recorder3,
		Recorder4,
		Recorder5,
		Recorder6,
		Player1,
		Player2,
		Player3,
		Player4,
		Player5,
		Player6,
		ChannelNone,
		/// <summary>
		/// Recorder7 to Recorder12 come after ChannelNone at 13 to 18, and ChannelMax ends at 21.
		/// </summary>
		Recorder7,
		Recorder8,
		Recorder9,
		Recorder10,
		Recorder11,
		Recorder12,
		External1,
		External2,
		ChannelMax
	}
}
