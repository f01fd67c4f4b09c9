namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
  /// <summary>
  /// A form of the user interface; handed in by the library's caller.
  /// </summary>
  public interface IUI_Form
  {
  }
}
