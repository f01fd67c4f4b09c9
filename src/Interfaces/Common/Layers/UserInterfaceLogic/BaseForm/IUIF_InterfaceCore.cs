namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
  /// <summary>
  /// The screen interface that a form's logic works on.
  /// </summary>
  public interface IUIF_InterfaceCore
  {
  }
}
