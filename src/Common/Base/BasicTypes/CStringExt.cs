/*
 * Wraps String.IsNullOrEmpty, returning its result unchanged.
 */
using System;

namespace Telviro.Common.Base.BasicTypes
{
  public static class CStringExt
  {
    public static bool IsNullOrEmpty(string i_sString)
    {
      return String.IsNullOrEmpty(i_sString);
    }
  }
}
