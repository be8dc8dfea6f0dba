/*
 * Describes a client build by its version, product code and operating system.
 */
using System;

namespace Communication.ClientVersion
{

  public interface IProductClientVersion
  {
    Version VersionNumber { get; }
    string ProductCodeString { get; }
    string OperatingSystemString { get; }

  }
}
