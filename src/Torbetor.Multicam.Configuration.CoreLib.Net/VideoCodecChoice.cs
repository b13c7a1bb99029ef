/*
 * Nineteen codec choices, from Proxy (0) to Xavc300 (18). Values follow declaration order, so
 * inserting a member renumbers every one after it.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VideoCodecChoice
	{
		Proxy,
		SdMjpegStandard,
		SdImxD10,
		Dvcpro50,
		HdMjpegTorbetor,
		HdMjpegStandard,
		HdMpeg2Intra,
		AvidDnxhdLt,
		AvidDnxhd,
		AvidDnxhd185x220x,
		AppleProResLt,
		AppleProRes,
		AppleProResHq,
		AppleProResHq10b,
		DvcproHd,
		AvcIntra50,
		AvcIntra100,
		XavcIntra100,
		Xavc300
	}
}
