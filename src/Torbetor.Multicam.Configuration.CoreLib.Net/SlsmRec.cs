/*
 * Recording layouts: None is 0, and the rest take implicit values 1 to 33 in declaration order.
 * Members named Deprecated keep their slots, so later values do not shift.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SlsmRec
	{
		None,
		SingleSd3xAlternate,
		SingleSd3xIdentical,
		DualSd3xAlternate,
		DualSd3xIdentical,
		SingleHd2xAlternate,
		SingleHd3xAlternate,
		DualHd3xAlternate,
		DualHd2xAlternate,
		TripleHd2xAlternate,
		/// <summary>
		/// This member is 10, and removing it would renumber every member after it.
		/// </summary>
		SingleSd6xAlternateDeprecated,
		SingleHd6xAlternate,
		SingleSd10xAlternateDeprecated,
		SingleHd10xAlternate,
		_3gSingleHd2xAlternate,
		_3gDualHd2xAlternate,
		_3gTripleHd2xAlternate,
		TripleSd3xAlternateDeprecated,
		TripleSd3xIdenticalDeprecated,
		TripleHd3xAlternate,
		QuadHd2xAlternate,
		_3gQuadHd2xAlternate,
		SingleHd4xAlternate,
		DualHd4xAlternate,
		_3gSingleHd6xAlternate,
		_3gDualHd6xAlternate,
		DualSd6xAlternateDeprecated,
		DualHd6xAlternate,
		SingleHd8xAlternate,
		_3gSingleHd4xAlternate,
		_3gDualHd4xAlternate,
		_3gSingleHd8xAlternate,
		_3gDualHd8xAlternate,
		_3gSingleHd16xAlternate
	}
}
