/*
 * Refuses a message while certain other messages are still being served. RegisterMessageExclusion
 * records, for each excluded ID, a list of triggering IDs. BeforeServe checks every ID on a fixed
 * stack of messages in progress and pushes the new one if it is allowed; AfterServe pops it.
 * Callers must pair each successful BeforeServe with an AfterServe in reverse order, and must skip
 * AfterServe when BeforeServe returned false, because refused messages are never pushed.
 */
using System;
using System.Collections;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  internal class CMessageExclusionList
  {
    #region Private attributes
    /// <summary>
    /// Stack of the IDs being served, up to 20 nested levels; m_nCurrentMessagesCount is its
    /// height.
    /// </summary>
    private readonly int[] m_narrCurrentMessages = new int[20];
    private readonly Hashtable m_htExclusionList = new Hashtable(10);
    private int m_nCurrentMessagesCount;
    #endregion Private attributes

    #region Operations
    public void RegisterMessageExclusion(int i_nExcludedMessageId, int i_nTriggeringMessageId)
    {
      object oExcludedMessageId = i_nExcludedMessageId;
      object oTriggeringMessageId = i_nTriggeringMessageId;
      bool blContains = m_htExclusionList.ContainsKey(oExcludedMessageId);
      if (blContains)
      {
        ArrayList alTriggeringMessageIdList = (ArrayList)m_htExclusionList[oExcludedMessageId];

        int nIndex = alTriggeringMessageIdList.IndexOf(oTriggeringMessageId);
        CUfxAssert.Assert(nIndex < 0, "Podana para komunikatów jest już zarejestrowana - i_nExcludedMessageId({0}), i_nTriggeringMessageId({1})", i_nExcludedMessageId, i_nTriggeringMessageId);
        // Registering the same pair twice leaves one entry.
        if (nIndex < 0)
        {
          alTriggeringMessageIdList.Add(oTriggeringMessageId);
        }
      }
      else
      {
        ArrayList alTriggeringMessageIdList = new ArrayList(5);
        m_htExclusionList.Add(oExcludedMessageId, alTriggeringMessageIdList);
        alTriggeringMessageIdList.Add(oTriggeringMessageId);
      }
    }

    public bool BeforeServe(int i_nMessageId)
    {
      bool blAllow = CheckMessageExclusion(i_nMessageId);
      if (!blAllow)
      {
        return false;
      }

      // Example: after RegisterMessageExclusion(5, 3), BeforeServe(3) pushes 3. A nested
      // BeforeServe(5) then finds 3 in the triggering list for 5 and returns false. After
      // AfterServe(3), message 5 is allowed again.
      m_narrCurrentMessages[m_nCurrentMessagesCount] = i_nMessageId;
      m_nCurrentMessagesCount++;
      return true;
    }

    public void AfterServe(int i_nMessageId)
    {
      CUfxAssert.Assert(m_nCurrentMessagesCount > 0, "Stos komunikatów jest pusty");

      m_nCurrentMessagesCount--;
      int nTopMessageId = m_narrCurrentMessages[m_nCurrentMessagesCount];
      CUfxAssert.Assert(i_nMessageId == nTopMessageId, "Komunikat zdjęty ze stosu jest inny niż deklarowany MsgIdIN({0}), MsgIdStack({1})", i_nMessageId, nTopMessageId);
    }

    private bool CheckMessageExclusion(int i_nMessageId)
    {
      if (m_nCurrentMessagesCount == 0)
      {
        return true;
      }

      object oExcludedMessageId = i_nMessageId;
      bool blContains = m_htExclusionList.ContainsKey(oExcludedMessageId);
      if (!blContains)
      {
        return true;
      }

      ArrayList alTriggeringMessageIdList = (ArrayList)m_htExclusionList[oExcludedMessageId];
      // Every stack entry is checked, not only the top, so a trigger anywhere lower on the stack
      // still excludes the message.
      for (int i = 0; i < m_nCurrentMessagesCount; ++i)
      {
        int nIndex = alTriggeringMessageIdList.IndexOf(m_narrCurrentMessages[i]);
        if (nIndex >= 0)
        {
          return false;
        }
      }
      return true;
    }
    #endregion Operations
  }
}
