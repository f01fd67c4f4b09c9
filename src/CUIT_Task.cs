/*
 * Named task that pairs a handler with a CUIT_TaskFilter that decides which messages the task runs
 * for. The constructor builds the filter from three modes and an optional condition. Execute asks
 * the filter first and only then calls the handler. The message-ID methods pass straight through
 * to the filter and are reached by CUIT_TaskManager and by subclasses.
 */
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  public class CUIT_Task
  {
    #region Private attributes
    private readonly CUIT_TaskFilter m_oTaskFilter;
    private readonly DTaskHandler m_delTaskHandler;
    private readonly string m_sTaskId;
    #endregion Private attributes

    #region Operations
    /// <summary>
    /// Protected: subclasses fix the modes, as CUIT_SimpleTask does.
    /// </summary>
    protected CUIT_Task(string i_sTaskId, DTaskHandler i_delTaskHandler, CUIT_TaskFilter.ETaskExecutionMode i_eMode_PrimaryList, CUIT_TaskFilter.ETaskExecutionMode i_eMode_SecondaryList, CUIT_TaskFilter.ETaskExecutionMode i_eMode_Other, DTaskConditionalExecutionFilter i_delTaskConditionalExecutionFilter)
    {
      // CUIT_TaskManager uses this ID to find tasks and to reject duplicates.
      CUfxAssert.StringNotEmpty(i_sTaskId);
      m_sTaskId = i_sTaskId;

      m_oTaskFilter = new CUIT_TaskFilter(i_eMode_PrimaryList, i_eMode_SecondaryList, i_eMode_Other, i_delTaskConditionalExecutionFilter);
      CUfxAssert.IsNotNull(i_delTaskHandler);
      m_delTaskHandler = i_delTaskHandler;
    }

    public string p_sTaskId
    {
      get
      {
        return m_sTaskId;
      }
    }

    public CMessage Execute(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface, out bool o_bHandled)
    {
      o_bHandled = false;

      CUfxAssert.IsNotNull(i_oActionParams);
      CUfxAssert.IsNotNull(i_oInterface);
      bool bShouldExecute = m_oTaskFilter.ShouldExecuteTask(i_oActionParams, i_oInterface);
      if (!bShouldExecute)
      {
        return null;
      }
      // Handled means the filter allowed the task, even if the handler then returns null.
      o_bHandled = true;

      CUfxAssert.IsNotNull(m_delTaskHandler);
      return m_delTaskHandler(i_oActionParams, i_oInterface);
    }

    protected internal void AppendMessageId(bool i_bPrimaryList, int i_nMessageId)
    {
      m_oTaskFilter.AppendMessageId(i_bPrimaryList, i_nMessageId);
    }

    protected internal void RemoveMessageId(bool i_bPrimaryList, int i_nMessageId)
    {
      m_oTaskFilter.RemoveMessageId(i_bPrimaryList, i_nMessageId);
    }
    #endregion Operations
  }
}
