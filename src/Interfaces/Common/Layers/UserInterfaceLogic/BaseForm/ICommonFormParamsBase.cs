/*
 * Declares the services that every form's settings expose: the message channel, the exception
 * filter and the application log, each read through a getter.
 */
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
  /// <summary>
  /// Services shared by every form.
  /// </summary>
  public interface ICommonFormParamsBase
  {
    IMessageChannel p_oMessageChannel
    {
      get;
    }

    IExceptionFilter p_oExceptionFilter
    {
      get;
    }

    IApplicationLogCore p_oApplicationLogCore
    {
      get;
    }
  }
}
