/*
 * Maps each message ID to a single handler and dispatches UI actions to it. RegisterEvent fills a
 * Hashtable keyed by the boxed message ID. HandleEvent looks up the p_nMessageId of the action
 * params, calls the stored DTaskHandler with the params and the form interface, and passes its
 * message back.
 */
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  internal class CEventsManager
  {
    #region Private attributes
    readonly Hashtable m_htEvents = new Hashtable(10);
    #endregion Private attributes

    #region Operations
    public void RegisterEvent(int i_nMessageId, DTaskHandler i_delEventHandler)
    {
      CUfxAssert.IsNotNull(i_delEventHandler);
      if (i_delEventHandler == null)
      {
        throw new CNullReferenceException("Registering event without callback function - MessageId({0})", i_nMessageId);
      }

      bool bContains = m_htEvents.ContainsKey(i_nMessageId);
      CUfxAssert.Assert(!bContains, "Podany event jest już zarejestrowany - MessageId({0})", i_nMessageId);
      // A second registration for the same ID is dropped, so the first handler stays in place.
      if (bContains)
      {
        return;
      }

      m_htEvents.Add(i_nMessageId, i_delEventHandler);
    }

    public CMessage HandleEvent(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface, out bool o_bHandled)
    {
      CUfxAssert.IsNotNull(i_oActionParams);
      CUfxAssert.IsNotNull(i_oInterface);
      if (i_oActionParams == null)
      {
        throw new CNullReferenceException("Event notification without action params");
      }
      if (i_oInterface == null)
      {
        throw new CNullReferenceException("Event notification without UI Interface");
      }

      int nMessageId = i_oActionParams.p_nMessageId;
      bool blContains = m_htEvents.ContainsKey(nMessageId);
      if (!blContains)
      {
        // A false o_bHandled with a null result means no handler exists; with true, a null result
        // is whatever the handler itself returned.
        o_bHandled = false;
        return null;
      }

      o_bHandled = true;
      DTaskHandler delEventHandler = (DTaskHandler)m_htEvents[nMessageId];
      return delEventHandler(i_oActionParams, i_oInterface);
    }
    #endregion Operations
  }
}
