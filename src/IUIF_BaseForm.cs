/*
 * Form abilities the base form uses: name, module code and cursor switching.
 */
namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	public interface IUIF_BaseForm
	{
		string p_sFormName
		{
			get;
		}

		string p_sModuleCode
		{
			get;
		}
		
		void SetCursor_Wait();
		void ResetCursor();
	}
}
