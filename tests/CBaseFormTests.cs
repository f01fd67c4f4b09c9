/*
 * Tests the form base classes against one settings object, screen and logic that are built fresh
 * for each test. Params and Serve send a message id with this class as sender. Stage builds
 * handlers that append a name to m_lstStages and return a given message, so each test checks both
 * what Serve returns and which handlers ran, in order. The tests cover stage order, task id lists
 * and modes, events, long messages, exclusion, exception filtering, closing, child closing, form
 * params, parent contexts and action params.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Components.Messages;
using Xunit;
using EMode = Telviro.Common.Layers.UserInterfaceLogic.BaseForm.CUIT_TaskFilter.ETaskExecutionMode;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm.Tests
{
  public class CBaseFormTests
  {
    /// <summary>
    /// Kept in a field so tests can read the layer and context that the filter was given.
    /// </summary>
    private readonly CTestExceptionFilter m_oFilter = new CTestExceptionFilter();
    private readonly CCommonFormParamsBase m_oSettings;
    private readonly CTestScreen m_oScreen;
    private readonly CTestLogic m_oLogic;
    /// <summary>
    /// Names appended by Stage handlers, in the order the handlers run.
    /// </summary>
    private readonly List<string> m_lstStages = new List<string>();

    /// <summary>
    /// xUnit creates a new instance for each test, so no test sees another's registrations or logs.
    /// </summary>
    public CBaseFormTests()
    {
      m_oSettings = new CCommonFormParamsBase(new CTestLog(), new CTestChannel(), m_oFilter, new CTestDatabase(), false);
      // True makes the screen an MDI parent.
      m_oScreen = new CTestScreen(m_oSettings, true);
      m_oLogic = new CTestLogic(m_oSettings);
    }

    /// <summary>
    /// Null event args become EventArgs.Empty; the element id is always "element".
    /// </summary>
    private CUIF_ActionParams Params(int i_nMessageId, EventArgs i_oEventArgs = null)
    {
      return new CUIF_ActionParams(this, "element", i_oEventArgs ?? EventArgs.Empty, i_nMessageId, null);
    }

    private IMessage Serve(int i_nMessageId, EventArgs i_oEventArgs = null)
    {
      return m_oLogic.Serve(Params(i_nMessageId, i_oEventArgs), m_oScreen);
    }

    /// <summary>
    /// A null result lets serving go on to the next stage, while a non-null message ends it.
    /// </summary>
    private DTaskHandler Stage(string i_sName, CMessage i_oResult = null)
    {
      return (i_oActionParams, i_oInterface) =>
      {
        m_lstStages.Add(i_sName);
        return i_oResult;
      };
    }

    [Fact]
    public void ForceClosingIsSharedAndStaysSet()
    {
      // The flag lives in the shared settings: setting it through one logic is seen by another
      // logic built from the same settings, and setting it again keeps it true.
      CTestLogic oOther = new CTestLogic(m_oSettings);
      Assert.False(oOther.p_bForceClosing);

      m_oLogic.SetForceClosingFlag();
      Assert.True(m_oSettings.p_bForceClosing);
      Assert.True(oOther.p_bForceClosing);

      m_oSettings.SetForceClosing();
      Assert.True(m_oLogic.p_bForceClosing);
    }

    [Fact]
    public void NullServiceIsRefusedByName()
    {
      CTestLog oLog = new CTestLog();
      CTestChannel oChannel = new CTestChannel();
      CTestDatabase oDatabase = new CTestDatabase();
      // Each null service is refused, and the message ends with that service's name.
      Assert.EndsWith("application log", Assert.Throws<CNullReferenceException>(() => new CCommonFormParamsBase(null, oChannel, m_oFilter, oDatabase, false)).Message);
      Assert.EndsWith("message channel", Assert.Throws<CNullReferenceException>(() => new CCommonFormParamsBase(oLog, null, m_oFilter, oDatabase, false)).Message);
      Assert.EndsWith("exception filter", Assert.Throws<CNullReferenceException>(() => new CCommonFormParamsBase(oLog, oChannel, null, oDatabase, false)).Message);
      Assert.EndsWith("database object", Assert.Throws<CNullReferenceException>(() => new CCommonFormParamsBase(oLog, oChannel, m_oFilter, null, false)).Message);
    }

    [Fact]
    public void StagesRunInOrderUntilTheFirstMessage()
    {
      // In each round the stage at index nStop returns oStop. For example, with nStop = 2,
      // "before" and "task" return null and "inside" returns stop, so "event" and "after" never
      // run.
      string[] arrStages = { "before", "task", "inside", "event", "after" };
      // nStop == arrStages.Length: every stage handles the message and none returns one.
      for (int nStop = 0; nStop <= arrStages.Length; ++nStop)
      {
        // A fresh id and logic in each round keep one round's registrations away from the next.
        int nMessageId = 200 + nStop;
        CMessage oStop = new CMessage("stop");
        DTaskHandler[] arrHandlers = arrStages.Select((sName, nIndex) => Stage(sName, nIndex == nStop ? oStop : null)).ToArray();
        CTestLogic oLogic = new CTestLogic(m_oSettings);
        CTestSimpleTask oTask = new CTestSimpleTask("task", arrHandlers[1]);
        oTask.AppendMessageId(nMessageId);
        oLogic.RegisterTask(oTask);
        oLogic.RegisterEvent(nMessageId, arrHandlers[3]);
        oLogic.m_delBefore = arrHandlers[0];
        oLogic.m_delInside = arrHandlers[2];
        oLogic.m_delAfter = arrHandlers[4];
        m_lstStages.Clear();

        // When nStop is 5, no stage returns a message and Serve gives null; Take(6) then yields
        // all five names.
        Assert.Same(nStop < arrStages.Length ? oStop : null, oLogic.Serve(Params(nMessageId), m_oScreen));
        Assert.Equal(arrStages.Take(nStop + 1), m_lstStages);
      }

      // An id with nothing registered returns null.
      Assert.Null(Serve(299));
    }

    [Fact]
    public void SimpleTaskRunsOnlyForItsIds()
    {
      // The task runs for an id appended directly to it (300) or through the logic by task id
      // (302), and not for the ids next to them. After both ids are removed, neither runs, so the
      // handler ran exactly twice.
      CTestSimpleTask oTask = new CTestSimpleTask("simple", Stage("simple", new CMessage("done")));
      m_oLogic.RegisterTask(oTask);
      oTask.AppendMessageId(300);
      m_oLogic.AppendMessageId("simple", true, 302);

      Assert.Equal("done", Serve(300).ToString());
      Assert.Equal("done", Serve(302).ToString());
      Assert.Null(Serve(301));
      Assert.Null(Serve(303));

      oTask.RemoveMessageId(300);
      m_oLogic.RemoveMessageId("simple", true, 302);
      Assert.Null(Serve(300));
      Assert.Null(Serve(302));
      Assert.Equal(2, m_lstStages.Count);
    }

    [Fact]
    public void ModePerGroupAndConditionalFilter()
    {
      bool bAllow = false;
      // The three modes apply to the primary list, the secondary list and all other ids. Here 310
      // is eNever, 311 is eAllways, and 312 is decided by bAllow.
      m_oLogic.RegisterTask(new CTestTask("modes", Stage("run", new CMessage("ran")), EMode.eNever, EMode.eAllways, EMode.eConditional, (i_oActionParams, i_oInterface) => bAllow));
      m_oLogic.AppendMessageId("modes", true, 310);
      m_oLogic.AppendMessageId("modes", false, 311);
      // 310 is now on both lists, yet it still does not run, at either Serve(310).
      m_oLogic.AppendMessageId("modes", false, 310);

      Assert.Null(Serve(310));
      Assert.NotNull(Serve(311));
      Assert.Null(Serve(312));
      bAllow = true;
      Assert.NotNull(Serve(312));
      Assert.Null(Serve(310));
      Assert.Equal(new[] { "run", "run" }, m_lstStages);
    }

    [Fact]
    public void TasksRunInOrderAndADuplicateIdIsNotAdded()
    {
      // The second "first" repeats a task id and is not added. So "first" runs and returns null,
      // then "second" returns its message, which ends serving before "third".
      CTestSimpleTask[] arrTasks =
      {
        new CTestSimpleTask("first", Stage("first")),
        new CTestSimpleTask("first", Stage("duplicate", new CMessage("duplicate"))),
        new CTestSimpleTask("second", Stage("second", new CMessage("second"))),
        new CTestSimpleTask("third", Stage("third", new CMessage("third")))
      };
      foreach (CTestSimpleTask oTask in arrTasks)
      {
        oTask.AppendMessageId(320);
        m_oLogic.RegisterTask(oTask);
      }

      Assert.Equal("second", Serve(320).ToString());
      Assert.Equal(new[] { "first", "second" }, m_lstStages);

      // A separate manager holding only the second task returns its message and reports the id as
      // handled.
      CUIT_TaskManager oManager = new CUIT_TaskManager();
      oManager.RegisterTask(arrTasks[2]);
      bool bHandled;
      Assert.Equal("second", oManager.Execute(Params(320), m_oScreen, out bHandled).ToString());
      Assert.True(bHandled);
    }

    [Fact]
    public void EventRunsForItsIdAndTheFirstHandlerStays()
    {
      // The second handler for id 400 is not registered, so the first one answers.
      m_oLogic.RegisterEvent(400, Stage("first", new CMessage("first")));
      m_oLogic.RegisterEvent(400, Stage("second", new CMessage("second")));

      Assert.Equal("first", Serve(400).ToString());
      Assert.Null(Serve(401));
      Assert.Equal(new[] { "first" }, m_lstStages);
    }

    [Fact]
    public void LongMessagesSetAndResetTheCursor()
    {
      // 500 is long and logs wait, handler, reset. 501 is marked long separately and its handler
      // throws, yet the cursor is still reset. 502 is short and never touches the cursor.
      m_oLogic.RegisterLongEvent(500, (i_oActionParams, i_oInterface) =>
      {
        m_oScreen.m_lstLog.Add("handler");
        return null;
      });
      m_oLogic.RegisterLongMessage(501);
      m_oLogic.RegisterEvent(501, (i_oActionParams, i_oInterface) => throw new InvalidOperationException("boom"));
      m_oLogic.RegisterEvent(502, Stage("short"));

      Serve(500);
      Serve(501);
      Serve(502);
      Assert.Equal(new[] { "wait", "handler", "reset", "wait", "reset" }, m_oScreen.m_lstLog);
    }

    [Fact]
    public void ExcludedMessageIsDroppedWhileItsTriggerIsServed()
    {
      List<IMessage> lstInner = new List<IMessage>();
      int nRecursiveRuns = 0;
      // 602 is dropped while 600 is served, even when it is sent from the nested 601 handler, but
      // at top level it runs. 610 excludes itself, so its nested send returns null, while a second
      // top-level Serve(610) runs again.
      m_oLogic.RegisterMessageExclusion(602, 600);
      m_oLogic.RegisterEvent(600, (i_oActionParams, i_oInterface) => (CMessage)Serve(601));
      m_oLogic.RegisterEvent(601, (i_oActionParams, i_oInterface) =>
      {
        lstInner.Add(Serve(602));
        return new CMessage("middle");
      });
      m_oLogic.RegisterEvent(602, Stage("excluded", new CMessage("excluded")));
      m_oLogic.RegisterMessageExclusion_Recursive(610);
      m_oLogic.RegisterEvent(610, (i_oActionParams, i_oInterface) =>
      {
        m_lstStages.Add("recursive");
        if (++nRecursiveRuns == 1)
        {
          lstInner.Add(Serve(610));
        }
        return null;
      });

      Assert.Equal("middle", Serve(600).ToString());
      Assert.Equal("excluded", Serve(602).ToString());
      Serve(610);
      Serve(610);
      Assert.Equal(new IMessage[] { null, null }, lstInner);
      // "excluded" comes only from the top-level send, and "recursive" twice from the two
      // top-level sends.
      Assert.Equal(new[] { "excluded", "recursive", "recursive" }, m_lstStages);
    }

    [Fact]
    public void ExceptionGoesThroughTheFilterAndReleasesTheMessage()
    {
      // The filter is given "UIL" and the action params, and its message is returned. The cursor
      // is reset despite the throw.
      m_oLogic.RegisterLongEvent(700, (i_oActionParams, i_oInterface) => throw new InvalidOperationException("boom"));
      m_oLogic.RegisterMessageExclusion_Recursive(700);
      CUIF_ActionParams oParams = Params(700);

      Assert.Equal("filtered: boom", m_oLogic.Serve(oParams, m_oScreen).ToString());
      Assert.Equal("UIL", m_oFilter.m_sLayer);
      Assert.Same(oParams, m_oFilter.m_oContext);
      Assert.Equal(new[] { "wait", "reset" }, m_oScreen.m_lstLog);
      // Serving 700 again still runs, so the recursive exclusion was released after the exception.
      Assert.Equal("filtered: boom", Serve(700).ToString());
    }

    [Fact]
    public void FormClosingAskedThenDone()
    {
      // When refused, Serve returns a CMessage_Null after asking, and neither FormClosing nor
      // AfterFormClosing is called.
      m_oLogic.m_bClosingAllowed = false;
      Assert.IsType<CMessage_Null>(Serve(CUIL_BaseForm.CMessages.nFormClosing));
      Assert.Equal(new[] { "before False", "allowed? False" }, m_oLogic.m_lstLog);

      m_oLogic.m_lstLog.Clear();
      // Allowed and forced, all four hooks run; FormClosing returning null lets Serve return null.
      m_oLogic.m_bClosingAllowed = true;
      m_oLogic.SetForceClosingFlag();
      Assert.Null(Serve(CUIL_BaseForm.CMessages.nFormClosing));
      Assert.Equal(new[] { "before True", "allowed? True", "closing True", "after True True" }, m_oLogic.m_lstLog);

      m_oLogic.m_lstLog.Clear();
      // A message from FormClosing is returned as is, and AfterFormClosing is told that the close
      // was not allowed.
      m_oLogic.m_oClosingMessage = new CMessage("not yet");
      Assert.Same(m_oLogic.m_oClosingMessage, Serve(CUIL_BaseForm.CMessages.nFormClosing));
      Assert.Equal("after False True", m_oLogic.m_lstLog.Last());
    }

    [Fact]
    public void ChildClosedHandsOnTheChildOnlyWithItsEventArgs()
    {
      // With CChildClosedEventArgs the child reaches ChildFormClosed. Without them ChildFormClosed
      // is not called and Serve returns null.
      CTestForm oChild = new CTestForm();
      Assert.Equal("child closed", Serve(CUIL_BaseForm.CMessages.nChildFormClosed, new CUIL_BaseForm.CChildClosedEventArgs(oChild)).ToString());
      Assert.Same(oChild, m_oLogic.m_oClosedChild);

      m_oLogic.m_oClosedChild = null;
      Assert.Null(Serve(CUIL_BaseForm.CMessages.nChildFormClosed));
      Assert.Null(m_oLogic.m_oClosedChild);
    }

    [Fact]
    public void FormParamsAreDeclaredWrittenAndRead()
    {
      m_oScreen.Ctor_DeclareFormParam("start", 1);
      m_oScreen.Ctor_DeclareFormParam("plain");
      m_oScreen.SetFormParam("plain", "x");

      Assert.Equal(1, m_oScreen.GetFormParam("start"));
      Assert.Equal("x", m_oScreen.GetFormParam("plain"));
    }

    [Fact]
    public void UnknownEmptyRedeclaredAndUndeclaredIds()
    {
      // An unknown id reads as null, and a null id stores nothing. Redeclaring "id" keeps the
      // first value, 1. Setting an undeclared id stores nothing.
      Assert.Null(m_oScreen.GetFormParam("unknown"));

      m_oScreen.Ctor_DeclareFormParam(null, 1);
      m_oScreen.Ctor_DeclareFormParam(null);
      m_oScreen.SetFormParam(null, 2);
      Assert.Null(m_oScreen.GetFormParam(null));

      m_oScreen.Ctor_DeclareFormParam("id", 1);
      m_oScreen.Ctor_DeclareFormParam("id", 2);
      m_oScreen.Ctor_DeclareFormParam("id");
      Assert.Equal(1, m_oScreen.GetFormParam("id"));

      m_oScreen.SetFormParam("undeclared", 3);
      Assert.Null(m_oScreen.GetFormParam("undeclared"));
    }

    [Fact]
    public void ParentContextIsSetUpWithTheScreenSettings()
    {
      // The context carries the screen's three services and reports MDI, because the screen was
      // built as an MDI parent. InitParentContextObject already sees the settings set.
      CTestParentContext oContext = (CTestParentContext)m_oScreen.CreateParentContext(false);

      Assert.Same(m_oSettings.p_oMessageChannel, oContext.p_oMessageChannel);
      Assert.Same(m_oSettings.p_oExceptionFilter, oContext.p_oExceptionFilter);
      Assert.Same(m_oSettings.p_oApplicationLogCore, oContext.p_oApplicationLogCore);
      Assert.True(oContext.p_bParentIsMDI);
      Assert.Equal(new[] { "init, settings set: True" }, m_oScreen.m_lstLog);
    }

    [Fact]
    public void MdiOnlyForANonDialogOfAnMdiScreen()
    {
      // MDI is reported only for a false argument on an MDI screen. A null settings object makes
      // the screen constructor throw.
      Assert.False(((CParentFormContextBase)m_oScreen.CreateParentContext(true)).p_bParentIsMDI);
      Assert.False(((CParentFormContextBase)new CTestScreen(m_oSettings, false).CreateParentContext(false)).p_bParentIsMDI);
      Assert.Throws<CNullReferenceException>(() => new CTestScreen(null, false));
    }

    [Fact]
    public void ActionParamsRefuseANullSenderAndPrintTheirIds()
    {
      // ToString prints the message id and element id in this form; a null sender is refused.
      Assert.Equal("MessageId(5), ElementId(save)", new CUIF_ActionParams(this, "save", EventArgs.Empty, 5, null).ToString());
      Assert.Throws<CNullReferenceException>(() => new CUIF_ActionParams(null, "save", EventArgs.Empty, 5, null));
    }
  }
}
