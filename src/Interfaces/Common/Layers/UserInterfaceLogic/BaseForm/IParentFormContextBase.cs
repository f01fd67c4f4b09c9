namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm
{
  /// <summary>
  /// What a form hands on to the child forms it opens.
  /// </summary>
  public interface IParentFormContextBase
  {
  }
}
