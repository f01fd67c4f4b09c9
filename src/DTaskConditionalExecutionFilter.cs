/*
 * Signature for a yes-or-no check on an action and its interface.
 */
namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	public delegate bool DTaskConditionalExecutionFilter(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface);
}
