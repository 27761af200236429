// Stand-in for the host program: the platform identity types of the host's platform management;
// not part of the project.
using System;

namespace torneTec.PlatformManagement.Info
{
  public enum PlatformType { GSIPlatform }

  [Flags]
  public enum Capabilities { None = 0, Measurement = 1, Calibration = 2 }
}
