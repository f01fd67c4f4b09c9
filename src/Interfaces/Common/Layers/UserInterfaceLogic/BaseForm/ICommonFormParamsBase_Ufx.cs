namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
  /// <summary>
  /// The force-closing flag of the shared form settings.
  /// </summary>
  public interface ICommonFormParamsBase_Ufx : ICommonFormParamsBase
  {
    bool p_bForceClosing
    {
      get;
    }

    void SetForceClosing();
  }
}
