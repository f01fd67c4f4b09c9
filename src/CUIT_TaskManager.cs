/*
 * Holds tasks in registration order and runs a message through them. Tasks are keyed by p_sTaskId.
 * A linear FindTask is used both to reject duplicate IDs and to route message-ID list edits to the
 * right task.
 */
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  public class CUIT_TaskManager
  {
    #region Private attributes
    private readonly ArrayList m_alTasks = new ArrayList(5);
    #endregion Private attributes

    #region Operations
    public void RegisterTask(CUIT_Task i_oTask)
    {
      CUfxAssert.IsNotNull(i_oTask);
      CUIT_Task oTask = FindTask(i_oTask.p_sTaskId);
      CUfxAssert.IsNull(oTask);
      // A task whose ID is already registered is not added.
      if (oTask == null)
      {
        m_alTasks.Add(i_oTask);
      }
    }

    public void AppendMessageId(string i_sTaskId, bool i_bPrimaryList, int i_nMessageId)
    {
      CUfxAssert.StringNotEmpty(i_sTaskId);
      CUIT_Task oTask = FindTask(i_sTaskId);
      CUfxAssert.IsNotNull(oTask);
      oTask.AppendMessageId(i_bPrimaryList, i_nMessageId);
    }

    public void RemoveMessageId(string i_sTaskId, bool i_bPrimaryList, int i_nMessageId)
    {
      CUfxAssert.StringNotEmpty(i_sTaskId);
      CUIT_Task oTask = FindTask(i_sTaskId);
      CUfxAssert.IsNotNull(oTask);
      oTask.RemoveMessageId(i_bPrimaryList, i_nMessageId);
    }

    public CMessage Execute(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface, out bool o_bHandled)
    {
      o_bHandled = false;

      // Tasks run in registration order until one returns a message. A task that handles the
      // message but returns null lets the loop go on, so several tasks can run for one action.
      // o_bHandled is true if the filter of any task that was reached allowed it to run.
      foreach (CUIT_Task oTask in m_alTasks)
      {
        bool bHandled;
        CMessage oMessage = oTask.Execute(i_oActionParams, i_oInterface, out bHandled);
        o_bHandled |= bHandled;
        if (oMessage != null)
        {
          return oMessage;
        }
      }

      return null;
    }

    private CUIT_Task FindTask(string i_sTaskId)
    {
      CUfxAssert.StringNotEmpty(i_sTaskId);
      foreach (CUIT_Task oTask in m_alTasks)
      {
        if (oTask.p_sTaskId == i_sTaskId)
        {
          return oTask;
        }
      }
      return null;
    }
    #endregion Operations
  }
}
