namespace Telviro.Interfaces.Common.Components.Messages
{
  /// <summary>
  /// The channel that shows messages to the user; handed in by the library's caller.
  /// </summary>
  public interface IMessageChannel
  {
  }
}
