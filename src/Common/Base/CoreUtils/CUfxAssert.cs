using System;
using System.Diagnostics;

namespace Telviro.Common.Base.CoreUtils
{
  /// <summary>
  /// Checks that report a failure to Trace and let the call go on; they never throw, so the code
  /// after each check decides what happens next.
  /// </summary>
  public static class CUfxAssert
  {
    #region Operations
    public static void IsNotNull(object i_oObject)
    {
      Assert(i_oObject != null, "Obiekt jest null");
    }

    public static void IsNull(object i_oObject)
    {
      Assert(i_oObject == null, "Obiekt nie jest null");
    }

    public static void StringNotEmpty(string i_sString)
    {
      Assert(!String.IsNullOrEmpty(i_sString), "Napis jest null lub pusty");
    }

    /// <summary>
    /// Fails when the current value is already set or the new value is null.
    /// </summary>
    public static void IsFirstAssignment_NotNull(object i_oCurrent, object i_oNew)
    {
      Assert(i_oCurrent == null, "Wartość jest już przypisana");
      IsNotNull(i_oNew);
    }

    public static void Assert(bool i_bCondition, string i_sFormat, params object[] i_oarrArgs)
    {
      if (!i_bCondition)
      {
        Impossible(i_sFormat, i_oarrArgs);
      }
    }

    public static void Impossible(string i_sFormat, params object[] i_oarrArgs)
    {
      Trace.WriteLine(String.Format(i_sFormat, i_oarrArgs), "CUfxAssert");
    }
    #endregion Operations
  }
}
