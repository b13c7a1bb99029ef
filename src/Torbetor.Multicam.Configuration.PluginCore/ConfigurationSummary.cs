/*
 * Captures a fixed set of configuration values as label and text pairs, then writes them with a
 * product type and version to an XML file. All values are read in the constructor, so SaveToXml
 * writes what the configuration held at that time. Each read turns a ConfigurationException into a
 * Fatal log entry and an empty string, so one bad parameter leaves a blank value instead of
 * stopping the summary. Plain values go through a reflected generic call, enum values are read as
 * text, and addresses are converted from integers.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Xml;

namespace Torbetor.Multicam.Configuration.PluginCore
{
  /// <summary>
  /// One summary row: Name is the label written to XML, and Value is the text read from the
  /// configuration, which is empty when reading failed.
  /// </summary>
  internal class ConfigurationSummaryParameter
  {
    public string Name { get; set; }
    public string Value { get; set; }
  }

  public class ConfigurationSummary
  {
    private string _productType;
    private string _productVersion;

    /// <summary>
    /// The order of insertion is the order of the Parameter elements in the saved XML.
    /// </summary>
    private List<ConfigurationSummaryParameter> _parameters = new List<ConfigurationSummaryParameter>();
    private static Logger _logger = LogManager.GetCurrentClassLogger();

    public ConfigurationSummary(string productType, string productVersion, IConfiguration configuration)
    {
      _productType    = productType;
      _productVersion = productVersion;

      InitParameters(configuration);
    }

    private void InitParameters(IConfiguration config)
    {
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "SDTI Name", Value = GetParameterValue(config, "/network/sdti/name", typeof(string)) });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "Inputs", Value = GetParameterValue(config, "/channels/inputs/count", typeof(int)) });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "Outputs", Value = GetParameterValue(config, "/channels/outputs/count", typeof(int)) });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "SLSM REC", Value = GetEnumParameterValueText(config, "/channels/inputs/slsmrec") });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "Resolution", Value = GetEnumParameterValueText(config, "/video/resolution") });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "Field rate", Value = GetEnumParameterValueText(config, "/video/fieldrate") });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "Codec Intra", Value = GetEnumParameterValueText(config, "/video/codecs/intra/codec") });

      _parameters.Add(new ConfigurationSummaryParameter() { Name = "GBE Port 1 IP Address", Value = GetIPAddressParameterValue(config, "/network/gbe/1/ipaddress") });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "GBE Port 1 Subnet Mask", Value = GetIPAddressParameterValue(config, "/network/gbe/1/subnetmask") });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "GBE Port 1 Default Gateway", Value = GetIPAddressParameterValue(config, "/network/gbe/1/defaultgateway") });

      _parameters.Add(new ConfigurationSummaryParameter() { Name = "GBE Port 2 IP Address", Value = GetIPAddressParameterValue(config, "/network/gbe/2/ipaddress") });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "GBE Port 2 Subnet Mask", Value = GetIPAddressParameterValue(config, "/network/gbe/2/subnetmask") });
      _parameters.Add(new ConfigurationSummaryParameter() { Name = "GBE Port 2 Default Gateway", Value = GetIPAddressParameterValue(config, "/network/gbe/2/defaultgateway") });

      // Adds one row per port, numbered from 1 up to and including MaxRs422PortsCount, reading
      // "/channels/rs422/1", "/channels/rs422/2" and so on; a count of zero adds no rows.
      for(int i=1; i<=ConfigurationConstants.MaxRs422PortsCount; i++)
        _parameters.Add(new ConfigurationSummaryParameter() { Name = "Protocol port #" + i, Value = GetEnumParameterValueText(config, "/channels/rs422/" + i) });
    }

    private string GetParameterValue(IConfiguration config, string parameterID, Type parameterType)
    {
      try
      {
        return GetGenericParameterValue(config, parameterID, parameterType);
      }
      catch(ConfigurationException exception)
      {
        _logger.Fatal("GetParameterValue({0}) : ConfigurationException caught ! Type={1}, Message={2}", parameterID, exception.GetType(), exception.Message);
        return "";
      }
    }

    private string GetGenericParameterValue(IConfiguration config, string parameterId, Type parameterType)
    {
      try
      {
        // IConfiguration.GetParameterValue is generic, so its type argument is bound at run time
        // from parameterType; typeof(int) calls GetParameterValue<int>, and the boxed result is
        // turned into text with ToString.
        var method = typeof(IConfiguration).GetMethod("GetParameterValue").MakeGenericMethod(parameterType);
        return method.Invoke(config, new object[] { parameterId }).ToString();
      }
      catch (TargetInvocationException exception)
      {
        // Reflection wraps whatever the invoked method throws in a TargetInvocationException.
        // Rethrowing the inner exception lets a ConfigurationException reach the catch in
        // GetParameterValue, which would not match the wrapper.
        if (exception.InnerException != null)
          throw exception.InnerException;

        throw;
      }
    }

    private string GetEnumParameterValueText(IConfiguration config, string parameterID)
    {
      try
      {
        return config.GetEnumParameterValueText(parameterID);
      }
      catch(ConfigurationException exception)
      {
        _logger.Fatal("GetEnumParameterValueText({0}) : ConfigurationException caught ! Type={1}, Message={2}", parameterID, exception.GetType(), exception.Message);
        return "";
      }
    }

    private string GetIPAddressParameterValue(IConfiguration config, string parameterID)
    {
      try
      {
        // Addresses are stored as int values and turned into dotted text here; a failed read
        // yields an empty string, as in the other readers.
        return IntegerToIPAddress(config.GetParameterValue<int>(parameterID)).ToString();
      }
      catch (ConfigurationException exception)
      {
        _logger.Fatal("GetIPAddressParameterValue({0}) : ConfigurationException caught ! Type={1}, Message={2}", parameterID, exception.GetType(), exception.Message);
        return "";
      }
    }

    private IPAddress IntegerToIPAddress(int value)
    {
      // BitConverter uses the machine's byte order, while IPAddress reads the array as network
      // order. On a little-endian machine, 0x0100A8C0 gives the bytes C0 A8 00 01 and prints as
      // 192.168.0.1.
      return new IPAddress(BitConverter.GetBytes(value));
    }

    public void SaveToXml(string filePath)
    {
      // XmlWriter.Create replaces any existing file at filePath; disposing the writer at the end
      // of the using block flushes and closes it.
      using (XmlWriter writer = XmlWriter.Create(filePath))
      {
        writer.WriteStartDocument();

        writer.WriteStartElement("Product");

        writer.WriteStartElement("Type");
        writer.WriteString(_productType);
        writer.WriteEndElement();

        writer.WriteStartElement("Version");
        writer.WriteString(_productVersion);
        writer.WriteEndElement();

        // Product holds Type, Version and Parameters, and Parameters holds one Parameter element
        // per row, each with a Name and a Value child.
        writer.WriteStartElement("Parameters");
        foreach (var item in _parameters)
        {
          writer.WriteStartElement("Parameter");

          writer.WriteStartElement("Name");
          writer.WriteString(item.Name);
          writer.WriteEndElement();

          writer.WriteStartElement("Value");
          writer.WriteString(item.Value);
          writer.WriteEndElement();

          writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteEndElement();
        
        writer.WriteEndDocument();
      }
    }
  }
}
