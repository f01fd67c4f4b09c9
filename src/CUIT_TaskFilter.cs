/*
 * Decides whether a task runs for a given message. Each message ID falls into one of three groups:
 * the primary list, the secondary list, or neither. Each group has its own mode: always, never, or
 * conditional, where a delegate decides from the action params and the form interface.
 * ShouldExecuteTask finds the group, maps it to a mode and evaluates that mode. A static helper
 * keeps the smallest and largest ID ever appended to any filter, so IDs outside that range skip
 * the list scans.
 */
using System;
using System.Collections;

using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  public class CUIT_TaskFilter
  {
    public enum ETaskExecutionMode
    {
      eAllways = 0,
      eNever = 1,
      eConditional = 2
    }

    private enum ETaskGroup
    {
      eListA = 0,
      eListB,
      eOther
    }

    /// <summary>
    /// Needed only when some mode is eConditional; it may be null otherwise.
    /// </summary>
    private readonly DTaskConditionalExecutionFilter m_delTaskConditionalExecutionFilter;
    private readonly ArrayList m_alPrimaryList = new ArrayList(10);
    private readonly ArrayList m_alSecondaryList = new ArrayList(10);
    private readonly ETaskExecutionMode m_eMode_PrimaryList = ETaskExecutionMode.eNever;
    private readonly ETaskExecutionMode m_eMode_SecondaryList = ETaskExecutionMode.eNever;
    private readonly ETaskExecutionMode m_eMode_Other = ETaskExecutionMode.eNever;

    public CUIT_TaskFilter(ETaskExecutionMode i_eMode_PrimaryList, ETaskExecutionMode i_eMode_SecondaryList, ETaskExecutionMode i_eMode_Other, DTaskConditionalExecutionFilter i_delTaskConditionalExecutionFilter)
    {
      m_eMode_PrimaryList = i_eMode_PrimaryList;
      m_eMode_SecondaryList = i_eMode_SecondaryList;
      m_eMode_Other = i_eMode_Other;

      bool blCondTaskSpecified = false;
      // The else-if chain stops at the first conditional mode, since one is enough to require the
      // delegate.
      if (m_eMode_PrimaryList == ETaskExecutionMode.eConditional)
      {
        blCondTaskSpecified = true;
      }
      else if (m_eMode_SecondaryList == ETaskExecutionMode.eConditional)
      {
        blCondTaskSpecified = true;
      }
      else if (m_eMode_Other == ETaskExecutionMode.eConditional)
      {
        blCondTaskSpecified = true;
      }
      if (blCondTaskSpecified)
      {
        CUfxAssert.IsNotNull(i_delTaskConditionalExecutionFilter);
      }
      m_delTaskConditionalExecutionFilter = i_delTaskConditionalExecutionFilter;
    }

    public bool ShouldExecuteTask(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
    {
      CUfxAssert.IsNotNull(i_oActionParams);
      CUfxAssert.IsNotNull(i_oInterface);
      int nMessageId = i_oActionParams.p_nMessageId;
      ETaskGroup eTaskGroup = ETaskGroup.eOther;
      // A false range check means no filter ever appended this ID, so it goes to eOther without a
      // scan. A true check only means the ID lies between the known minimum and maximum, so
      // GetTaskGroup still checks the lists.
      if (CTaskHelper.ContainsTask(nMessageId))
      {
        eTaskGroup = GetTaskGroup(nMessageId);
      }

      ETaskExecutionMode eMode = GetTaskExecutionMode(eTaskGroup);
      return ShouldExecuteTask(eMode, i_oActionParams, i_oInterface);
    }

    public void AppendMessageId(bool i_bPrimaryList, int i_nMessageId)
    {
      ArrayList alList = i_bPrimaryList ? m_alPrimaryList : m_alSecondaryList;
      // Duplicates within one list are ignored, but the same ID may sit in both lists, and
      // GetTaskGroup then picks the primary list.
      if (alList.IndexOf(i_nMessageId) < 0)
      {
        alList.Add(i_nMessageId);
        CTaskHelper.AddTask(i_nMessageId);
      }
    }

    public void RemoveMessageId(bool i_bPrimaryList, int i_nMessageId)
    {
      ArrayList alList = i_bPrimaryList ? m_alPrimaryList : m_alSecondaryList;
      int nIndex =  alList.IndexOf(i_nMessageId);
      if (nIndex >= 0)
      {
        // Removal does not shrink the helper's range; later lookups for this ID just fall through
        // to the list scan.
        alList.RemoveAt(nIndex);
      }
    }

    private ETaskGroup GetTaskGroup(int i_nMessageId)
    {
      int nIndex = m_alPrimaryList.IndexOf(i_nMessageId);
      if (nIndex >= 0)
      {
        return ETaskGroup.eListA;
      }
      nIndex = m_alSecondaryList.IndexOf(i_nMessageId);
      if (nIndex >= 0)
      {
        return ETaskGroup.eListB;
      }
      return ETaskGroup.eOther; 
    }

    private ETaskExecutionMode GetTaskExecutionMode(ETaskGroup i_eTaskGroup)
    {
      switch (i_eTaskGroup)
      {
        case ETaskGroup.eListA:
          return m_eMode_PrimaryList;
        case ETaskGroup.eListB:
          return m_eMode_SecondaryList;
        case ETaskGroup.eOther:
          return m_eMode_Other;
        default:
          CUfxAssert.Impossible("Niemożliwy warunek switch(i_eTaskGroup) z wartością({0})", i_eTaskGroup.ToString());
          break;
      }
      return ETaskExecutionMode.eNever;
    }

    private bool ShouldExecuteTask(ETaskExecutionMode i_eMode, CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
    {
      switch (i_eMode)
      {
        case ETaskExecutionMode.eAllways:
          return true;
        case ETaskExecutionMode.eNever:
          return false;
        case ETaskExecutionMode.eConditional:
          CUfxAssert.IsNotNull(m_delTaskConditionalExecutionFilter);
          CUfxAssert.IsNotNull(i_oActionParams);
          CUfxAssert.IsNotNull(i_oInterface);
          return m_delTaskConditionalExecutionFilter(i_oActionParams, i_oInterface);
        default:
          CUfxAssert.Impossible("Niemożliwy warunek switch(i_eMode) z wartością({0})", i_eMode.ToString());
          break;
      }
      return false;
    }

    //optimization code
    private abstract class CTaskHelper
    {
      /// <summary>
      /// Static, so every filter in the process shares the same range. Starting at MaxValue and
      /// MinValue makes ContainsTask false for every ID until the first AddTask. Example: after IDs
      /// 100 and 250 are added, 180 passes the check but 90 and 300 do not.
      /// </summary>
      private static int sm_nMinId = Int32.MaxValue;
      private static int sm_nMaxId = Int32.MinValue;

      public static bool ContainsTask(int i_nMessageId)
      {
        if (i_nMessageId > sm_nMaxId)
        {
          return false;
        }
        if (i_nMessageId < sm_nMinId)
        {
          return false;
        }
        return true;
      }

      public static void AddTask(int i_nMessageId)
      {
        if (i_nMessageId < sm_nMinId)
        {
          sm_nMinId = i_nMessageId;
        }
        if (i_nMessageId > sm_nMaxId)
        {
          sm_nMaxId = i_nMessageId;
        }
      }
    }
  }
}
