namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
  /// <summary>
  /// Sets up a parent context after it is created.
  /// </summary>
  public interface IParentFormContextBase_Ufx : IParentFormContextBase
  {
    void Ctor_Init(ICommonFormParamsBase i_oCommonFormParams, bool i_bParentIsMDI);
  }
}
