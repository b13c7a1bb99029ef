/*
 * Reads string values from the truck configuration, converts each one to a typed server value and
 * writes it to the server configuration under a fixed parameter path. Each setting has a Get
 * method and a Set method. The Get method looks up one key and maps or parses its string. The Set
 * method turns a conversion error into a PluginException after logging it, writes the value
 * through IConfiguration.SetParameterValue, and logs then rethrows a rejected write.
 * SetFirstLevelConfiguration chains five of these Set calls, and the static logger is the only
 * state they share.
 */
using System;

using NLog;

using Truck.Configuration.IPlugin;

using Torbetor.Multicam.Configuration.CoreLib.Net;
using InvalidConfigurationException = Torbetor.Multicam.Configuration.CoreLib.Net.InvalidConfigurationException;

namespace Torbetor.Multicam.Configuration.PluginCore
{

  /// <summary>
  /// Maps the string values of the first-level truck configuration onto server parameters.
  /// </summary>
  internal class FirstLevelConfigurationParser
  {
    /// <summary>
    /// Static, so every instance writes to the one logger named after this class.
    /// </summary>
    private static Logger               _logger                         = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Each member's name, taken from ToString(), is the key looked up in
    /// truckConfiguration.Configuration, so renaming a member changes which key is read.
    /// </summary>
    internal enum FirstLevelConfigurationParameters
    {
      FieldRate,
      Resolution,
      CodecIntra,
      Bitrate,
      NumberOfAudioTracks
    }

    /// <summary>
    /// The class has no instance fields, so one instance can serve any number of configurations.
    /// </summary>
    public FirstLevelConfigurationParser()
    {
      
    }

    /// <summary>
    /// Steps run in this order, and the first failure stops the run, so any parameters already set
    /// stay applied.
    /// </summary>
    public void SetFirstLevelConfiguration(IConfiguration config, TruckConfiguration truckConfiguration)
    {
      SetVideoStandard(config, truckConfiguration);
      SetResolution(config, truckConfiguration);
      SetIntraCodec(config, truckConfiguration);
      SetIntraBitrate(config, truckConfiguration);
      SetAudioMonoCount(config, truckConfiguration);
    }



    #region VideoStandard

    /// <summary>
    /// A missing or unknown field rate is reported as a PluginException. A rejected value is logged
    /// and the original exception is rethrown.
    /// </summary>
    public void SetVideoStandard(IConfiguration config, TruckConfiguration truckConfiguration)
    {
      // This is declared outside the try so the value can be used after it; every catch throws, so
      // it is always assigned when the write is reached.
      VideoStandard videoStandard;

      try
      {
        videoStandard = GetVideoStandard(truckConfiguration);
      }
      catch (ArgumentException exception)
      {
        // The full exception, with its stack trace, goes only to the log.
        _logger.Error(exception);
        // Only the message string is passed on, so the original exception is not attached to the
        // PluginException.
        throw new PluginException(exception.Message);
      }
      catch (InvalidCastException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }

      var parameterId = "/video/fieldrate";

      try
      {
        config.SetParameterValue(parameterId, videoStandard);
      }
      catch (InvalidConfigurationException exception)
      {
        _logger.Error("SetParameterValue({0}, {1}) failed : {2}", parameterId, videoStandard, exception.Message);
        // A bare throw keeps the original stack trace and exception type, so callers still see an
        // InvalidConfigurationException.
        throw;
      }
    }

    public VideoStandard GetVideoStandard(TruckConfiguration truckConfiguration)
    {
      // The key is the enum member's name, here "FieldRate".
      var fieldRateString = truckConfiguration.Configuration[FirstLevelConfigurationParameters.FieldRate.ToString()];
      // For example, "59_94J" returns Ntscj, while "59.94" or "59_94j" matches no case and reaches
      // the ArgumentException below.
      switch (fieldRateString)
      {
        // Matching is exact and case-sensitive. "59_94J" maps to a separate standard from "59_94".
        case "50_00":
          return VideoStandard.Pal;
        case "59_94":
          return VideoStandard.Ntsc;
        case "59_94J":
          return VideoStandard.Ntscj;
      }

      // A null value matches no case, and string concatenation treats null as empty, so the
      // message then ends in ": ".
      throw new ArgumentException("Unrecognized VideoStandard value: " + fieldRateString);
    }

    #endregion

    #region Resolution

    /// <summary>
    /// Error handling here matches SetVideoStandard.
    /// </summary>
    public void SetResolution(IConfiguration config, TruckConfiguration truckConfiguration)
    {
      VideoMode resolution;

      try
      {
        resolution = GetResolution(truckConfiguration);
      }
      catch (ArgumentException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }
      catch (InvalidCastException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }

      var parameterId = "/video/resolution";

      try
      {
        config.SetParameterValue(parameterId, resolution);
      }
      catch (InvalidConfigurationException exception)
      {
        _logger.Error("SetParameterValue({0}, {1}) failed : {2}", parameterId, resolution, exception.Message);
        throw;
      }
    }

    public VideoMode GetResolution(TruckConfiguration truckConfiguration)
    {
      var resolutionString = truckConfiguration.Configuration[FirstLevelConfigurationParameters.Resolution.ToString()];
      // Matching is exact, so "1080p" returns _1080p while "1080P" falls through to the
      // ArgumentException.
      switch (resolutionString)
      {
        // 525i and 625i both map to SD, since the line count is carried by the field rate.
        case "525i":
        case "625i":
          return VideoMode.Sd;
        case "720p":
          return VideoMode._720p;
        case "1080i":
          return VideoMode._1080i;
        case "1080p":
          return VideoMode._1080p;
      }

      throw new ArgumentException("Unrecognized Resolution value: " + resolutionString);
    }

    #endregion

    #region IntraCodec

    /// <summary>
    /// Error handling here matches SetVideoStandard.
    /// </summary>
    public void SetIntraCodec(IConfiguration config, TruckConfiguration truckConfiguration)
    {
      VideoCodecChoice intraCodec;

      try
      {
        intraCodec = GetIntraCodec(truckConfiguration);
      }
      catch (ArgumentException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }
      catch (InvalidCastException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }

      var parameterId = "/video/codecs/intra/codec";

      try
      {
        config.SetParameterValue(parameterId, intraCodec);
      }
      catch (InvalidConfigurationException exception)
      {
        _logger.Error("SetParameterValue({0}, {1}) failed : {2}", parameterId, intraCodec, exception.Message);
        throw;
      }
    }
    
    public VideoCodecChoice GetIntraCodec(TruckConfiguration truckConfiguration)
    {
      var intraCodecString = truckConfiguration.Configuration[FirstLevelConfigurationParameters.CodecIntra.ToString()];
      // Case-sensitive exact match on the codec name, for example "APPLE_PRORES_422_HQ" returns
      // AppleProResHq and "apple_prores_422_hq" throws.
      switch (intraCodecString)
      {
        case "IMX":
          return VideoCodecChoice.SdImxD10;
        case "MJPEG_SD":
          return VideoCodecChoice.SdMjpegStandard;
        case "DVCPRO_50":
          return VideoCodecChoice.Dvcpro50;
        case "MJPEG_TORBETOR_HD":
          return VideoCodecChoice.HdMjpegTorbetor;
        case "MJPEG_STANDARD_HD":
          return VideoCodecChoice.HdMjpegStandard;
        case "MPEG2_INTRA_HD":
          return VideoCodecChoice.HdMpeg2Intra;
        // Each DNxHD group covers several bitrate variants that map to one codec choice, and the
        // bitrate itself is set separately.
        case "AVID_DNXHD_115":
        case "AVID_DNXHD_120":
        case "AVID_DNXHD_240":
        case "AVID_DNXHD_145":
        case "AVID_DNXHD_290":
          return VideoCodecChoice.AvidDnxhdLt;
        case "AVID_DNXHD_175":
        case "AVID_DNXHD_185":
        case "AVID_DNXHD_365":
        case "AVID_DNXHD_220":
        case "AVID_DNXHD_440":
          return VideoCodecChoice.AvidDnxhd;
        // The "X_10B" names form a third DNxHD group with its own codec choice, so
        // "AVID_DNXHD_220X_10B" gives AvidDnxhd185x220x while "AVID_DNXHD_220" gives AvidDnxhd.
        case "AVID_DNXHD_175X_10B":
        case "AVID_DNXHD_185X_10B":
        case "AVID_DNXHD_365X_10B":
        case "AVID_DNXHD_220X_10B":
        case "AVID_DNXHD_440X_10B":
          return VideoCodecChoice.AvidDnxhd185x220x;
        case "APPLE_PRORES_422_LT":
          return VideoCodecChoice.AppleProResLt;
        case "APPLE_PRORES_422":
          return VideoCodecChoice.AppleProRes;
        case "APPLE_PRORES_422_HQ":
          return VideoCodecChoice.AppleProResHq;
        case "DVCPRO_HD":
          return VideoCodecChoice.DvcproHd;
        case "AVC_INTRA_50":
          return VideoCodecChoice.AvcIntra50;
        case "AVC_INTRA_100":
          return VideoCodecChoice.AvcIntra100;
      }

      throw new ArgumentException("Unrecognized IntraCodec value: " + intraCodecString);
    }

    #endregion

    #region IntraBitrate

    /// <summary>
    /// FormatException is caught as well because the bitrate is parsed as an integer.
    /// </summary>
    public void SetIntraBitrate(IConfiguration config, TruckConfiguration truckConfiguration)
    {
      int intraBitrate;

      try
      {
        intraBitrate = GetIntraBitrate(truckConfiguration);
      }
      catch(FormatException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }
      catch (ArgumentException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }
      catch (InvalidCastException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }

      var parameterId = "/video/codecs/intra/bitrate";

      try
      {
        // The parsed integer is written exactly as read, with no unit conversion, for example
        // "100" is written as 100.
        config.SetParameterValue(parameterId, intraBitrate);
      }
      catch (InvalidConfigurationException exception)
      {
        _logger.Error("SetParameterValue({0}, {1}) failed : {2}", parameterId, intraBitrate, exception.Message);
        throw;
      }
    }

    /// <summary>
    /// int.Parse accepts surrounding whitespace and a leading sign, so " 100 " gives 100 and "-5"
    /// gives -5, while "100M" throws FormatException.
    /// </summary>
    public int GetIntraBitrate(TruckConfiguration truckConfiguration)
    {
      // Parsed with the current culture and not range-checked here. A value that does not fit in
      // an int throws OverflowException, which none of the caller's handlers catch.
      return int.Parse(truckConfiguration.Configuration[FirstLevelConfigurationParameters.Bitrate.ToString()]);
    }

    #endregion

    #region LongGopCodec

    public void SetLongGopCodec(IConfiguration config, TruckConfiguration truckConfiguration)
    {
    }

    #endregion

    #region LongGopBitrate

    public void SetLongGopBitrate(IConfiguration config, TruckConfiguration truckConfiguration)
    {
    }

    #endregion

    #region AudioMonoCount

    /// <summary>
    /// FormatException is caught as well because the track count is parsed as an integer.
    /// </summary>
    public void SetAudioMonoCount(IConfiguration config, TruckConfiguration truckConfiguration)
    {
      AudioCount audioCount;

      // Both the parse and the mapping happen inside this call, so a non-numeric value and an
      // unsupported count both end as a PluginException.
      try
      {
        audioCount = GetAudioMonoCount(truckConfiguration);
      }
      catch (FormatException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }
      catch (ArgumentException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }
      catch (InvalidCastException exception)
      {
        _logger.Error(exception);
        throw new PluginException(exception.Message);
      }

      var parameterId = "/channels/audio/tracksperchannel";

      try
      {
        // The AudioCount enum value, not the raw track number, is what the server receives under
        // this path.
        config.SetParameterValue(parameterId, audioCount);
      }
      catch(InvalidConfigurationException exception)
      {
        _logger.Error("SetParameterValue({0}, {1}) failed : {2}", parameterId, audioCount, exception.Message);
        throw;
      }
    }

    public AudioCount GetAudioMonoCount(TruckConfiguration truckConfiguration)
    {
      // Only 4, 8 or 16 tracks are accepted, and any other number throws an ArgumentException.
      var number = int.Parse(truckConfiguration.Configuration[FirstLevelConfigurationParameters.NumberOfAudioTracks.ToString()]);
      // For example, "8" parses to 8 and returns _8Mono, while "6" parses but matches no case and
      // throws "Unrecognized AudioMonoCount value: 6".
      switch (number)
      {
        case 4:
          return AudioCount._4Mono;
        case 8:
          return AudioCount._8Mono;
        case 16:
          return AudioCount._16Mono;
      }

      throw new ArgumentException("Unrecognized AudioMonoCount value: " + number);
    }

    #endregion

  }
}
