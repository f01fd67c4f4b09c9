/*
 * Supplies what the tests need from a caller of the library: empty services, a filter that records
 * its input, a screen that logs cursor and context calls, and tasks and a logic that open the
 * library's protected members. Each member declared with new only forwards to the base member of
 * the same name, so tests can call it from outside. CTestLogic's hooks are driven by public fields
 * that the tests set, and its closing hooks write what they were told to m_lstLog, in call order.
 */
using System;
using System.Collections.Generic;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.DataLayer.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Xunit;

// CUIT_TaskFilter keeps its id range in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm.Tests
{
  // What a caller of the library supplies: its services, a screen, a screen logic and its tasks.
  public class CTestLog : IApplicationLogCore
  {
  }

  public class CTestChannel : IMessageChannel
  {
  }

  public class CTestDatabase : IDatabase
  {
  }

  public class CTestForm : IUI_Form
  {
  }

  /// <summary>
  /// Keeps the last layer and context for tests to check, and prefixes the exception text with
  /// "filtered: ".
  /// </summary>
  public class CTestExceptionFilter : IExceptionFilter
  {
    public string m_sLayer;
    public object m_oContext;

    public IMessage HandleException(Exception i_oException, string i_sLayer, object i_oContext)
    {
      m_sLayer = i_sLayer;
      m_oContext = i_oContext;
      return new CMessage("filtered: " + i_oException.Message);
    }
  }

  public class CTestParentContext : CParentFormContextBase
  {
  }

  /// <summary>
  /// The MDI flag goes straight to Ctor_Init; cursor calls and parent-context setup are logged to
  /// m_lstLog in order.
  /// </summary>
  public class CTestScreen : CUIF_InterfaceCore, IUIF_BaseForm
  {
    public readonly List<string> m_lstLog = new List<string>();

    public CTestScreen(ICommonFormParamsBase i_oCommonFormParams, bool i_bParentIsMDI)
    {
      Ctor_Init(i_oCommonFormParams, i_bParentIsMDI);
    }

    public string p_sFormName
    {
      get
      {
        return "TestForm";
      }
    }

    public string p_sModuleCode
    {
      get
      {
        return "TEST";
      }
    }

    public void SetCursor_Wait()
    {
      m_lstLog.Add("wait");
    }

    public void ResetCursor()
    {
      m_lstLog.Add("reset");
    }

    /// <summary>
    /// The base class sets up the returned object, and InitParentContextObject below logs whether
    /// the settings are set by then.
    /// </summary>
    protected override IParentFormContextBase CreateParentContextObject()
    {
      return new CTestParentContext();
    }

    protected override void InitParentContextObject(IParentFormContextBase io_oParentContext)
    {
      // The cast relies on the object coming from CreateParentContextObject; True means the
      // settings were set before this ran.
      m_lstLog.Add("init, settings set: " + (((CParentFormContextBase)io_oParentContext).p_oCommonFormParams != null));
    }

    /// <summary>
    /// Hides the protected base member so tests can call it; the three members below do the same.
    /// </summary>
    public new void Ctor_DeclareFormParam(string i_sParamId, object i_oValue)
    {
      base.Ctor_DeclareFormParam(i_sParamId, i_oValue);
    }

    public new void Ctor_DeclareFormParam(string i_sParamId)
    {
      base.Ctor_DeclareFormParam(i_sParamId);
    }

    public new void SetFormParam(string i_sParamId, object i_oValue)
    {
      base.SetFormParam(i_sParamId, i_oValue);
    }

    public new object GetFormParam(string i_sParamId)
    {
      return base.GetFormParam(i_sParamId);
    }
  }

  public class CTestTask : CUIT_Task
  {
    /// <summary>
    /// Takes the mode for ids on the primary list, the mode for the secondary list, the mode for
    /// all other ids, and the filter that the conditional mode consults.
    /// </summary>
    public CTestTask(string i_sTaskId, DTaskHandler i_delTaskHandler, CUIT_TaskFilter.ETaskExecutionMode i_eMode_PrimaryList, CUIT_TaskFilter.ETaskExecutionMode i_eMode_SecondaryList, CUIT_TaskFilter.ETaskExecutionMode i_eMode_Other, DTaskConditionalExecutionFilter i_delFilter)
      : base(i_sTaskId, i_delTaskHandler, i_eMode_PrimaryList, i_eMode_SecondaryList, i_eMode_Other, i_delFilter)
    {
    }
  }

  public class CTestSimpleTask : CUIT_SimpleTask
  {
    public CTestSimpleTask(string i_sTaskId, DTaskHandler i_delTaskHandler)
      : base(i_sTaskId, i_delTaskHandler)
    {
    }

    /// <summary>
    /// Lets tests change the id list of the task itself, without going through a logic.
    /// </summary>
    public new void AppendMessageId(int i_nMessageId)
    {
      base.AppendMessageId(i_nMessageId);
    }

    public new void RemoveMessageId(int i_nMessageId)
    {
      base.RemoveMessageId(i_nMessageId);
    }
  }

  /// <summary>
  /// Opens the registration methods to the tests; each hook that is set counts as handling the
  /// message, and the closing hooks write what they were told to m_lstLog.
  /// </summary>
  public class CTestLogic : CUIL_BaseForm
  {
    public readonly List<string> m_lstLog = new List<string>();
    /// <summary>
    /// A null delegate leaves its stage unhandled; a set delegate handles the message, and its
    /// result is returned.
    /// </summary>
    public DTaskHandler m_delBefore;
    public DTaskHandler m_delInside;
    public DTaskHandler m_delAfter;
    /// <summary>
    /// What IsFormClosingAllowed answers; true unless a test changes it.
    /// </summary>
    public bool m_bClosingAllowed = true;
    /// <summary>
    /// Returned by FormClosing; while null, a permitted closing ends with Serve returning null.
    /// </summary>
    public CMessage m_oClosingMessage;
    /// <summary>
    /// Set by ChildFormClosed, so tests can see which child arrived.
    /// </summary>
    public IUI_Form m_oClosedChild;

    public CTestLogic(ICommonFormParamsBase i_oCommonFormParams)
      : base(i_oCommonFormParams)
    {
    }

    public new void RegisterTask(CUIT_Task i_oTask)
    {
      base.RegisterTask(i_oTask);
    }

    public new void RegisterEvent(int i_nMessageId, DTaskHandler i_delEventHandler)
    {
      base.RegisterEvent(i_nMessageId, i_delEventHandler);
    }

    public new void RegisterLongEvent(int i_nMessageId, DTaskHandler i_delEventHandler)
    {
      base.RegisterLongEvent(i_nMessageId, i_delEventHandler);
    }

    public new void RegisterLongMessage(int i_nMessageId)
    {
      base.RegisterLongMessage(i_nMessageId);
    }

    public new void AppendMessageId(string i_sTaskId, bool i_bPrimaryList, int i_nMessageId)
    {
      base.AppendMessageId(i_sTaskId, i_bPrimaryList, i_nMessageId);
    }

    public new void RemoveMessageId(string i_sTaskId, bool i_bPrimaryList, int i_nMessageId)
    {
      base.RemoveMessageId(i_sTaskId, i_bPrimaryList, i_nMessageId);
    }

    public new void RegisterMessageExclusion(int i_nExcludedMessageId, int i_nTriggeringMessageId)
    {
      base.RegisterMessageExclusion(i_nExcludedMessageId, i_nTriggeringMessageId);
    }

    public new void RegisterMessageExclusion_Recursive(int i_nExcludedMessageId)
    {
      base.RegisterMessageExclusion_Recursive(i_nExcludedMessageId);
    }

    public new void SetForceClosingFlag()
    {
      base.SetForceClosingFlag();
    }

    public new bool p_bForceClosing
    {
      get
      {
        return base.p_bForceClosing;
      }
    }

    /// <summary>
    /// Each of the three stage hooks counts as handled only when its delegate is set.
    /// </summary>
    protected override CMessage HandleRequest_BeforeExecution(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, out bool o_bHandled)
    {
      return RunHook(m_delBefore, i_oActionParams, io_oInterface, out o_bHandled);
    }

    protected override CMessage HandleRequest_InsideExecution(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, out bool o_bHandled)
    {
      return RunHook(m_delInside, i_oActionParams, io_oInterface, out o_bHandled);
    }

    protected override CMessage HandleRequest_AfterExecution(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, out bool o_bHandled)
    {
      return RunHook(m_delAfter, i_oActionParams, io_oInterface, out o_bHandled);
    }

    protected override void BeforeFormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
    {
      m_lstLog.Add("before " + i_bForceClosing);
    }

    protected override bool IsFormClosingAllowed(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
    {
      m_lstLog.Add("allowed? " + i_bForceClosing);
      return m_bClosingAllowed;
    }

    protected override CMessage FormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
    {
      m_lstLog.Add("closing " + i_bForceClosing);
      return m_oClosingMessage;
    }

    /// <summary>
    /// i_bCloseAllowed comes in false when FormClosing returned a message, and true when it
    /// returned null.
    /// </summary>
    protected override void AfterFormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bCloseAllowed, bool i_bForceClosing)
    {
      m_lstLog.Add("after " + i_bCloseAllowed + " " + i_bForceClosing);
    }

    protected override CMessage ChildFormClosed(IUI_Form i_oClosedChild, CUIF_InterfaceCore io_oInterface)
    {
      m_oClosedChild = i_oClosedChild;
      return new CMessage("child closed");
    }

    /// <summary>
    /// o_bHandled is set before the call, so a hook that returns null still counts as handled and
    /// serving moves on to the next stage.
    /// </summary>
    private static CMessage RunHook(DTaskHandler i_delHook, CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, out bool o_bHandled)
    {
      o_bHandled = i_delHook != null;
      return o_bHandled ? i_delHook(i_oActionParams, io_oInterface) : null;
    }
  }
}
