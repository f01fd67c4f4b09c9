using System;
using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Interfaces.Common.Base.Utils
{
  /// <summary>
  /// Turns an exception caught in a layer into the message returned instead; handed in by the
  /// library's caller.
  /// </summary>
  public interface IExceptionFilter
  {
    IMessage HandleException(Exception i_oException, string i_sLayer, object i_oContext);
  }
}
