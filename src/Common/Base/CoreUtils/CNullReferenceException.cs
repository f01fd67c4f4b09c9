using System;

namespace Telviro.Common.Base.CoreUtils
{
  /// <summary>
  /// A missing reference; the message is formatted from the given text and arguments.
  /// </summary>
  public class CNullReferenceException : NullReferenceException
  {
    public CNullReferenceException(string i_sFormat, params object[] i_oarrArgs)
      : base(String.Format(i_sFormat, i_oarrArgs))
    {
    }
  }
}
