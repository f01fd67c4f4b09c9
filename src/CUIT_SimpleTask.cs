/*
 * Task that runs its handler only for message IDs added to its primary list, never for any other
 * ID, and uses no conditional filter; the two helpers edit that primary list.
 */
#region using_directives

#endregion using_directives

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  public class CUIT_SimpleTask : CUIT_Task
  {
    public CUIT_SimpleTask(string i_sTaskId, DTaskHandler i_delTaskHandler)
      : base(i_sTaskId, i_delTaskHandler, CUIT_TaskFilter.ETaskExecutionMode.eAllways, CUIT_TaskFilter.ETaskExecutionMode.eNever, CUIT_TaskFilter.ETaskExecutionMode.eNever, null)
    {
    }

    protected void AppendMessageId(int i_nMessageId)
    {
      AppendMessageId(true, i_nMessageId);
    }

    protected void RemoveMessageId(int i_nMessageId)
    {
      RemoveMessageId(true, i_nMessageId);
    }
  }
}
