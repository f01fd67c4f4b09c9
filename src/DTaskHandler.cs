/*
 * Signature of handlers passed to RegisterEvent, returning a message or null.
 */
using Telviro.Common.Components.Messages;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	public delegate CMessage DTaskHandler(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface);
}
