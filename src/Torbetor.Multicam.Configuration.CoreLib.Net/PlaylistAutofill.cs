/*
 * Sixteen autofill sources: four groupings at 0 to 3, then CamA to CamL at 4 to 15.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PlaylistAutofill
	{
		AllCam,
		PrimSec,
		Primary,
		Secondary,
		CamA,
		CamB,
		CamC,
		CamD,
		CamE,
		CamF,
		CamG,
		CamH,
		CamI,
		CamJ,
		CamK,
		CamL
	}
}
