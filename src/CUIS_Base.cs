/*
 * Holds the application log and the multi-language database flag given at construction. It exposes
 * the log only to subclasses and the flag publicly, and the constructor asserts that the log is
 * not null.
 */
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	public class CUIS_Base
	{
		private readonly IApplicationLogCore m_oApplicationLogCore;
		
		private readonly bool m_bMultiLanguageDB;
		
		protected IApplicationLogCore p_oApplicationLogCore
		{
			get
			{
				return m_oApplicationLogCore;
			}
		}
		
		public bool p_bMultiLanguageDB
		{
			get
			{
				return m_bMultiLanguageDB;
			}
		}
		
		public CUIS_Base(IApplicationLogCore i_oApplicationLogCore, bool i_bMultiLanguageDB)
		{
			CUfxAssert.IsNotNull(i_oApplicationLogCore);
			
			m_oApplicationLogCore = i_oApplicationLogCore;
			m_bMultiLanguageDB = i_bMultiLanguageDB;
		}
	}
}
