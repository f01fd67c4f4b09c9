/*
 * Immutable description of one UI action: sender, element ID, event args, message ID and an
 * optional extra value, all fixed in the constructor. Task and event dispatch read p_nMessageId to
 * pick a handler and pass the whole object on.
 */
using System;

using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  public class CUIF_ActionParams
  {
    private readonly object m_oSender;
    private readonly string m_sElementId;
    private readonly EventArgs m_oEventArgs;
    private readonly int m_nMessageId;
    private readonly object m_oParam;


    public CUIF_ActionParams(object i_oSender, string i_sElementId, EventArgs i_oEventArgs, int i_nMessageId, object i_oParam)
    {
      CUfxAssert.IsNotNull(i_oSender);
      CUfxAssert.IsNotNull(i_oEventArgs);

      // Only the sender gets an explicit throw; the element ID and the param may be null.
      if (i_oSender == null)
      {
        throw new CNullReferenceException("Action params construction without sender reference - MessageId({0})", i_nMessageId);
      }

      m_oSender = i_oSender;
      m_oEventArgs = i_oEventArgs;
      m_nMessageId = i_nMessageId;
      m_sElementId = i_sElementId;
      m_oParam = i_oParam;
    }

    public override string ToString()
    {
      // Gives, for example, "MessageId(12), ElementId(btnSave)"; a null element ID prints as
      // empty.
      return String.Format("MessageId({0}), ElementId({1})", m_nMessageId, m_sElementId);
    }

    public object p_oParam
    {
      get
      {
        return m_oParam;
      }
    }

    public object p_oSender
    {
      get
      {
        return m_oSender;
      }
    }

    public EventArgs p_oEventArgs
    {
      get
      {
        return m_oEventArgs;
      }
    }

    public int p_nMessageId
    {
      get
      {
        return m_nMessageId;
      }
    }

    public string p_sElementId
    {
      get
      {
        return m_sElementId;
      }
    }
  }
}
