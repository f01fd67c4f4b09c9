/*
 * Serves one UI action for a form. Serve first asks the exclusion list whether the message may
 * run, sets a wait cursor for messages registered as long, and calls ServePrv. It then resets the
 * cursor and tells the exclusion list the message is done. ServePrv passes the request through
 * five stages in fixed order (before hook, task manager, inside hook, event handlers, after hook)
 * and stops at the first stage that returns a message. Subclasses register tasks, events, long
 * messages and exclusions, and override the hooks. The constructor wires the two built-in negative
 * message ids to the closing and child-closed handlers.
 */
using System;
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	public abstract class CUIL_BaseForm: CDisposableCore
	{
		/// <summary>
		/// Carries the closed child form to OnChildFormClosed inside the action params' event args;
		/// the constructor asserts that the child is not null.
		/// </summary>
		public class CChildClosedEventArgs: EventArgs
		{
			private readonly IUI_Form m_oClosedChild;

			public CChildClosedEventArgs(IUI_Form i_oClosedChild)
			{
				CUfxAssert.IsNotNull(i_oClosedChild);

				m_oClosedChild = i_oClosedChild;
			}

			public IUI_Form p_oClosedChild
			{
				get
				{
					return m_oClosedChild;
				}
			}
		}

		/// <summary>
		/// Base-form message ids are negative and lie within the two protected bounds, -99 to -1.
		/// Form closing and child closed take the first two ids, -1 and -2.
		/// </summary>
		public class CMessages
		{
			protected const int def_nMaxMessageId = -1;
			protected const int def_nMinMessageId = -99;
			
			
			public const int nFormClosing = -1;
			public const int nChildFormClosed = -2;
			
			public static void CheckRange()
			{
			}
		}

		/// <summary>
		/// Decides per message id whether a message may be served now, and is told when serving of
		/// that id ends.
		/// </summary>
		private readonly CMessageExclusionList m_oMessageExclusionList = new CMessageExclusionList();
		
		/// <summary>
		/// Ids of messages that get a wait cursor while served. ArrayList.Contains compares the
		/// boxed ints by value, so a duplicate Add only stores the id twice.
		/// </summary>
		private readonly ArrayList m_alLongMessages = new ArrayList(50);
		private readonly CEventsManager m_oEventsHandler = new CEventsManager();
		private readonly CUIT_TaskManager m_oTaskManager = new CUIT_TaskManager();
		/// <summary>
		/// Set once in the constructor; supplies the log, channel and exception filter properties
		/// below, and the force-closing flag.
		/// </summary>
		private readonly ICommonFormParamsBase m_oCommonFormParams;
		
		protected IApplicationLogCore p_oApplicationLogCore
		{
			get
			{
				return m_oCommonFormParams.p_oApplicationLogCore;
			}
		}

		protected IMessageChannel p_oMessageChannel
		{
			get
			{
				return m_oCommonFormParams.p_oMessageChannel;
			}
		}

		protected IExceptionFilter p_oExceptionFilter
		{
			get
			{
				return m_oCommonFormParams.p_oExceptionFilter;
			}
		}

		protected ICommonFormParamsBase p_oCommonFormParams
		{
			get
			{
				return m_oCommonFormParams;
			}
		}

		/// <summary>
		/// Both built-in handlers are registered here, before any subclass constructor body runs.
		/// </summary>
		protected CUIL_BaseForm(ICommonFormParamsBase i_oCommonFormParams)
		{
			CUfxAssert.IsNotNull(i_oCommonFormParams);

			m_oCommonFormParams = i_oCommonFormParams;
			
			RegisterEvent(CMessages.nFormClosing, OnFormClosing);
            RegisterEvent( CMessages.nChildFormClosed, OnChildFormClosed );
		}

		/// <summary>
		/// Returns null when the exclusion list refuses the message. Otherwise it returns the first
		/// message a stage produced, or null if none did. On an exception, the cursor reset and the
		/// exclusion release are each tried in their own try, so a second failure is only logged.
		/// The exception filter then turns the original error into the returned message.
		/// </summary>
		public IMessage Serve(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface)
		{
			try
			{
				// A refused message returns before any cursor or exclusion bookkeeping, so
				// AfterServe is not called for it.
				if (! HandleExclusionList_BeforeServe(i_oActionParams))
				{
                    return null;
				}
				
				// The cursor is set before ServePrv and reset after it; the catch block repeats
				// the reset so that a throwing stage does not leave the wait cursor on.
				HandleLongMessages(i_oActionParams, io_oInterface, true);
				CMessage oWarningMsg = ServePrv(i_oActionParams, io_oInterface);
			    HandleLongMessages(i_oActionParams, io_oInterface, false);

				HandleExclusionList_AfterServe(i_oActionParams);
				
				return oWarningMsg;
			}
			catch (Exception ex)
			{
				try
				{
					HandleLongMessages(i_oActionParams, io_oInterface, false);
				}
				catch (Exception ex2)
				{
					CExceptionSink.LogException(ex2);
				}
				
				try
				{
					HandleExclusionList_AfterServe(i_oActionParams);
				}
				catch (Exception ex2)
				{
					CExceptionSink.LogException(ex2);
				}
				
				return p_oExceptionFilter.HandleException(ex, "UIL", i_oActionParams);
			}
		}

		/// <summary>
		/// Lifecycle hooks left empty for subclasses to fill; nothing in this class calls them.
		/// </summary>
		public virtual void AfterConstruction(CUIF_InterfaceCore io_oInterface)
		{
		}

		public virtual void BeforeConfiguration(CUIF_InterfaceCore io_oInterface)
		{
		}

		public virtual void Configuration(CUIF_InterfaceCore io_oInterface)
		{
		}

		public virtual void Initialization(CUIF_InterfaceCore io_oInterface)
		{
		}

		public virtual void BeforeShow(CUIF_InterfaceCore io_oInterface)
		{
		}

		protected override void Dispose(bool i_bDisposing)
		{
		}
	
		/// <summary>
		/// Registered tasks run in ServePrv's second stage, after the before hook and ahead of the
		/// inside hook.
		/// </summary>
		protected void RegisterTask(CUIT_Task i_oTask)
		{
			CUfxAssert.IsNotNull(i_oTask);
			
			m_oTaskManager.RegisterTask(i_oTask);
		}

		protected void RegisterEvent(int i_nMessageId, DTaskHandler i_delEventHandler)
		{
			CUfxAssert.IsNotNull(i_delEventHandler);
			
			m_oEventsHandler.RegisterEvent(i_nMessageId, i_delEventHandler);
		}

		/// <summary>
		/// Also marks the id as long, so serving it shows the wait cursor.
		/// </summary>
		protected void RegisterLongEvent(int i_nMessageId, DTaskHandler i_delEventHandler)
		{
			RegisterEvent(i_nMessageId, i_delEventHandler);
			RegisterLongMessage(i_nMessageId);
		}
		
		/// <summary>
		/// Addresses the task by its string id; the flag picks one of two message lists.
		/// </summary>
		protected void AppendMessageId(string i_sTaskId, bool i_bPrimaryList, int i_nMessageId)
		{
			m_oTaskManager.AppendMessageId(i_sTaskId, i_bPrimaryList, i_nMessageId);
		}

		protected void RemoveMessageId(string i_sTaskId, bool i_bPrimaryList, int i_nMessageId)
		{
			m_oTaskManager.RemoveMessageId(i_sTaskId, i_bPrimaryList, i_nMessageId);
		}
		
		
		/// <summary>
		/// Each of the three request hooks can return a message to stop ServePrv at that stage.
		/// Each also sets o_bHandled to count the request as processed. The defaults do neither.
		/// </summary>
		protected virtual CMessage HandleRequest_BeforeExecution(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, out bool o_bHandled)
		{
			o_bHandled = false;
			return null;
		}

		protected virtual CMessage HandleRequest_AfterExecution(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, out bool o_bHandled)
		{
			o_bHandled = false;
			return null;
		}

		protected virtual CMessage HandleRequest_InsideExecution(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, out bool o_bHandled)
		{
			o_bHandled = false;
			return null;
		}

		
		/// <summary>
		/// If this returns false, OnFormClosing returns a CMessage_Null instead of calling
		/// FormClosing. Under forced closing it is asserted to allow closing.
		/// </summary>
		protected virtual bool IsFormClosingAllowed(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
		{
			return true;
		}
		
		protected virtual CMessage FormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
		{
			return null;
		}
        
		protected virtual void BeforeFormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
		{
		}

        /// <summary>
        /// i_bCloseAllowed is true only when FormClosing returned null.
        /// </summary>
        protected virtual void AfterFormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bCloseAllowed, bool i_bForceClosing)
		{
		}

		protected virtual CMessage ChildFormClosed(IUI_Form i_oClosedChild, CUIF_InterfaceCore io_oInterface)
        {
            return null;
        }

        
		protected void RegisterLongMessage(int i_nMessageId)
		{
			m_alLongMessages.Add(i_nMessageId);
		}
		
		protected void RegisterMessageExclusion(int i_nExcludedMessageId, int i_nTriggeringMessageId)
		{
			m_oMessageExclusionList.RegisterMessageExclusion(i_nExcludedMessageId, i_nTriggeringMessageId);
		}

		protected void RegisterMessageExclusion_Recursive(int i_nExcludedMessageId)
		{
			m_oMessageExclusionList.RegisterMessageExclusion(i_nExcludedMessageId, i_nExcludedMessageId);
		}

		
		/// <summary>
		/// Works only when the form params also implement ICommonFormParamsBase_Ufx; otherwise the
		/// assert fires and no flag is set.
		/// </summary>
		protected void SetForceClosingFlag()
		{
			ICommonFormParamsBase_Ufx oUfxCommonFormParams = m_oCommonFormParams as ICommonFormParamsBase_Ufx;
			CUfxAssert.IsNotNull(oUfxCommonFormParams);
			if (oUfxCommonFormParams != null)
			{
				oUfxCommonFormParams.SetForceClosing();
			}
		}
		
		/// <summary>
		/// Reads the flag through the same cast; if the cast fails, it reports the impossible case
		/// and returns false.
		/// </summary>
		protected bool p_bForceClosing
		{
			get
			{
				ICommonFormParamsBase_Ufx oUfxCommonFormParams = m_oCommonFormParams as ICommonFormParamsBase_Ufx;
				if (oUfxCommonFormParams == null)
				{
					CUfxAssert.Impossible("m_oCommonFormParams as ICommonFormParamsBase_Ufx == null");
					return false;
				}
				
				return oUfxCommonFormParams.p_bForceClosing;
			}
		}

				
		/// <summary>
		/// Does nothing for ids not registered as long. With i_bSet true it switches on the wait
		/// cursor, and with false it resets it. An interface that is not IUIF_BaseForm is only
		/// reported.
		/// </summary>
		private void HandleLongMessages(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bSet)
		{
			CUfxAssert.IsNotNull(i_oActionParams);

			int nMsgId = i_oActionParams.p_nMessageId;
			if (! m_alLongMessages.Contains(nMsgId))
			{
				return;
			}
			
			IUIF_BaseForm oForm = io_oInterface as IUIF_BaseForm;
			if (oForm == null)
			{
				CUfxAssert.Impossible("io_oInterface as IUIF_BaseForm == null");
			}
			else
			{
				if (i_bSet)
				{
					oForm.SetCursor_Wait();
				}
				else
				{
					oForm.ResetCursor();
				}
			}
		}
		
		/// <summary>
		/// The forced-closing state is read once and passed to every step. The order is
		/// BeforeFormClosing, IsFormClosingAllowed, then FormClosing and AfterFormClosing; a
		/// refusal skips the last two.
		/// </summary>
		private CMessage OnFormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface)
		{
			CUfxAssert.IsNotNull(i_oActionParams);
			CUfxAssert.IsNotNull(io_oInterface);
			
			bool bForceClosing = p_bForceClosing;
			
			BeforeFormClosing(i_oActionParams, io_oInterface, bForceClosing);
			
			bool bClosingAllowed = IsFormClosingAllowed(i_oActionParams, io_oInterface, bForceClosing);
			if (! bClosingAllowed)
			{
				CUfxAssert.Assert(! bForceClosing, "Metoda IsFormClosingAllowed zwróciła true przy włączonym trybie wymuszonego zamykania");
				return new CMessage_Null("Brak zgody na zamknięcie formatki", true);
			}
			
			// A non-null result here becomes this handler's return value and is reported to
			// AfterFormClosing as closing not allowed.
			CMessage oRetMsg = FormClosing(i_oActionParams, io_oInterface, bForceClosing);
			AfterFormClosing(i_oActionParams, io_oInterface, oRetMsg == null, bForceClosing);

		    return oRetMsg;
		}

        private CMessage OnChildFormClosed( CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface )
        {
            CUfxAssert.IsNotNull( i_oActionParams );
            CUfxAssert.IsNotNull( io_oInterface );

            // Any other type of event args is reported as impossible and yields null.
            CChildClosedEventArgs oEventArgs = i_oActionParams.p_oEventArgs as CChildClosedEventArgs;
            if (oEventArgs == null)
            {
                CUfxAssert.Impossible("i_oActionParams.p_oEventArgs as CChildClosedEventArgs == null");
                return null;
            }

            IUI_Form oClosedChild = oEventArgs.p_oClosedChild;

            return ChildFormClosed(oClosedChild, io_oInterface);
        }
		
		
		/// <summary>
		/// Each stage writes bHandled, and the flags are ORed so the final assert checks that at
		/// least one stage claimed the request. Example: only the event handler sets bHandled and
		/// every stage returns null, so bHandledSth ends true and null is returned. An early return
		/// skips this check.
		/// </summary>
		private CMessage ServePrv(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface)
		{
			CUfxAssert.IsNotNull(io_oInterface);
			CUfxAssert.IsNotNull(i_oActionParams);

			bool bHandledSth = false;
			bool bHandled;

			CMessage oWarningMsg = HandleRequest_BeforeExecution(i_oActionParams, io_oInterface, out bHandled);
			if (oWarningMsg != null)
			{
				return oWarningMsg;
			}
			bHandledSth |= bHandled;
			
			oWarningMsg = m_oTaskManager.Execute(i_oActionParams, io_oInterface, out bHandled);
			if (oWarningMsg != null)
			{
				return oWarningMsg;
			}
			bHandledSth |= bHandled;
			
			oWarningMsg = HandleRequest_InsideExecution(i_oActionParams, io_oInterface, out bHandled);
			if (oWarningMsg != null)
			{
				return oWarningMsg;
			}
			bHandledSth |= bHandled;

			
			oWarningMsg = m_oEventsHandler.HandleEvent(i_oActionParams, io_oInterface, out bHandled);
			if (oWarningMsg != null)
			{
				return oWarningMsg;
			}
			bHandledSth |= bHandled;

			oWarningMsg = HandleRequest_AfterExecution(i_oActionParams, io_oInterface, out bHandled);
			if (oWarningMsg != null)
			{
				return oWarningMsg;
			}
			bHandledSth |= bHandled;
			
			
			CUfxAssert.Assert(bHandledSth, "Komunikat nie został przetworzony - MessageId({0}), ElementId({1})", 
				i_oActionParams.p_nMessageId, i_oActionParams.p_sElementId);

			return null;
		}

		/// <summary>
		/// Returns the exclusion list's answer for this id; false makes Serve return null without
		/// serving.
		/// </summary>
		private bool HandleExclusionList_BeforeServe(CUIF_ActionParams i_oActionParams)
		{
			CUfxAssert.IsNotNull(i_oActionParams);

			int nMsgId = i_oActionParams.p_nMessageId;
			return m_oMessageExclusionList.BeforeServe(nMsgId);
		}

		private void HandleExclusionList_AfterServe(CUIF_ActionParams i_oActionParams)
		{
			CUfxAssert.IsNotNull(i_oActionParams);
			
			int nMsgId = i_oActionParams.p_nMessageId;
			m_oMessageExclusionList.AfterServe(nMsgId);
		}
	}
}
