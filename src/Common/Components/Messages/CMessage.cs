using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Common.Components.Messages
{
  /// <summary>
  /// The message a handler returns; a non-null message ends the serving of an action.
  /// </summary>
  public class CMessage : IMessage
  {
    #region Private attributes
    private readonly string m_sText;
    #endregion Private attributes

    #region Operations
    public CMessage(string i_sText)
    {
      m_sText = i_sText;
    }

    public override string ToString()
    {
      return m_sText;
    }
    #endregion Operations
  }
}
