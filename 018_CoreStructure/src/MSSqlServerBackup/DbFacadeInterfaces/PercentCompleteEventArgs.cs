/*
 * Event data that carries a progress percentage, set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace CoreStructure.MSSqlServerBackup.DbFacadeInterfaces
{
  public class PercentCompleteEventArgs : EventArgs
  {
    public PercentCompleteEventArgs(int percent)
    {
      Percent = percent;
    }

    public int Percent { get; }
  }
}
