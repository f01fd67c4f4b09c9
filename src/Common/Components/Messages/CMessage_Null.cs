namespace Telviro.Common.Components.Messages
{
  /// <summary>
  /// Stops processing with nothing to show the user; the text only tells why.
  /// </summary>
  public class CMessage_Null : CMessage
  {
    #region Private attributes
    private readonly bool m_bCancelAction;
    #endregion Private attributes

    #region Operations
    public CMessage_Null(string i_sText, bool i_bCancelAction)
      : base(i_sText)
    {
      m_bCancelAction = i_bCancelAction;
    }

    /// <summary>
    /// True when the action that sent the message (such as closing the form) is to be cancelled.
    /// </summary>
    public bool p_bCancelAction
    {
      get
      {
        return m_bCancelAction;
      }
    }
    #endregion Operations
  }
}
