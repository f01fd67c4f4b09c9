using System;
using System.Diagnostics;

namespace Telviro.Common.Base.CoreUtils
{
  /// <summary>
  /// Last stop for exceptions that cannot be handed on: they are written to Trace.
  /// </summary>
  public static class CExceptionSink
  {
    public static void LogException(Exception i_oException)
    {
      Trace.WriteLine(i_oException, "CExceptionSink");
    }
  }
}
