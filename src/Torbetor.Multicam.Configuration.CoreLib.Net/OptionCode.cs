/*
 * Option codes have explicit integer values with gaps, and each member after an explicit value
 * counts up by one. For example, _3d3g lands on 24, the value 25 is skipped, and UltraMotionOnly
 * restarts at 26. The last member, SpotboxProductionScreens, comes to 127.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum OptionCode
	{
		/// <summary>
		/// Values start at 2, so neither 0 nor 1 is a member.
		/// </summary>
		AuthorizeSdConfigs = 2,
		AuthorizeHdConfigs,
		AuthorizeConfigChanges,
		CodecDnxhd,
		CodecProres,
		CodecLowRes,
		CodecDvcpro100,
		CodecDvcpro50,
		CodecMjpeg,
		CodecImx,
		CodecMpeg2intra,
		CodecAvcintra,
		CodecXdcam,
		CodecXavcintra,
		CodecDnxhr4k,
		CodecProres4k,
		CodecAvcultra4k,
		CodecXavc4k,
		LsmHypermotion,
		_1080pDualLink,
		_1080p3g,
		_3dDualStream,
		_3d3g,
		UltraMotionOnly = 26,
		Uhdtv4k,
		_4ChannelConfigs,
		_6ChannelConfigs,
		Xrec,
		MixOn1Channel,
		Lowres,
		Twinrec,
		ChannelsMax,
		ChannelsMaxSpotbox,
		/// <summary>
		/// ChannelsMaxSpotbox already falls on 35, so this explicit 36 leaves no gap.
		/// </summary>
		_10ChannelConfigs = 36,
		Airedit = 40,
		/// <summary>
		/// Test1 to Test6 take 50 to 55, and LinxParallelCtrl follows at 56.
		/// </summary>
		Test1 = 50,
		Test2,
		Test3,
		Test4,
		Test5,
		Test6,
		LinxParallelCtrl,
		GbeNetworkPriorities = 60,
		NextBaseOpenConfig = 70,
		XtNanoOpenConfig = 80,
		XtNano1Play,
		XtNano2Play,
		/// <summary>
		/// XtNano2Play is 82, so 83 to 85 are skipped here.
		/// </summary>
		XtNano2ndRemote = 86,
		XtNanoMix,
		XtNanoProductionScreens,
		XsOpenConfig = 90,
		Xs0Play,
		Xs1Play,
		Xs2Play,
		Xs3Play,
		Xs4Play,
		Xsense,
		FillAndKeyDual,
		ServerSpotboxBaseOpenConfig = 101,
		LsmAllOptions,
		LsmBaseOpenConfig,
		LsmBase1Play,
		LsmBase2Play,
		LsmBase3Play,
		LsmBase4Play,
		LsmBase5Play,
		LsmBase6Play,
		SuperMotion,
		MulticamLsmServerPlstMgmtBasic,
		MulticamLsmServerPlstMgmtAdvanced,
		MulticamLsmSplitScreen,
		MulticamLsmTelestrator,
		MulticamLsmTargetTrack,
		MulticamDualLsm,
		LsmServerSpotboxSdtiNetworkAdvanced,
		LsmServerSpotboxSonyDd35Protocols,
		LsmServerSpotboxOdeticsVdcpProtocols,
		LsmServerSpotboxAvspProtocolCutIpdpProtocolFx,
		LsmServerSpotboxAvspIpdpProtocolFx,
		LsmServerSpotboxEditRecProtocol,
		LsmServerSpotboxLinxProtocol,
		LsmServerSpotboxDbSearchFunctions,
		LsmServerSpotboxKeywordAssignment,
		LsmServerSpotboxMappingOfNetworkCams,
		SpotboxProductionScreens
	}
}
