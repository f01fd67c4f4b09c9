namespace Telviro.Interfaces.Common.Components.Messages
{
  /// <summary>
  /// What serving a message returns; CMessage is the library's own.
  /// </summary>
  public interface IMessage
  {
  }
}
