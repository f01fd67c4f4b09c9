/*
 * Runs a console example of a form's screen and logic. Main builds one settings object from the
 * caller's four services and hands it to both the screen and the logic, then sends five message
 * ids through Send in turn. COrderLogic binds a save task, a refresh event that is dropped while a
 * save is served, and a long load event that throws. The run therefore shows a nested send, an
 * exception turned into a message by CExceptionFilter, and the cursor hooks of COrderScreen.
 * Closing is asked twice, before and after the shared force-closing flag is set.
 */
using System;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.DataLayer.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Example
{
  // The caller's services.
  public class CLog : IApplicationLogCore
  {
  }

  public class CChannel : IMessageChannel
  {
  }

  public class CDatabase : IDatabase
  {
  }

  public class CExceptionFilter : IExceptionFilter
  {
    /// <summary>
    /// The returned message is what Serve hands back in place of the exception, so the failing load
    /// prints "UIL error: the database is offline".
    /// </summary>
    public IMessage HandleException(Exception i_oException, string i_sLayer, object i_oContext)
    {
      return new CMessage(i_sLayer + " error: " + i_oException.Message);
    }
  }

  public class COrderParentContext : CParentFormContextBase
  {
  }

  public class COrderScreen : CUIF_InterfaceCore, IUIF_BaseForm
  {
    /// <summary>
    /// Ctor_Init takes the shared settings. False marks a screen that is not an MDI parent, so the
    /// parent contexts it creates report p_bParentIsMDI false.
    /// </summary>
    public COrderScreen(ICommonFormParamsBase i_oCommonFormParams)
    {
      Ctor_Init(i_oCommonFormParams, false);
    }

    public string p_sFormName
    {
      get
      {
        return "Order";
      }
    }

    public string p_sModuleCode
    {
      get
      {
        return "EX";
      }
    }

    public void SetCursor_Wait()
    {
      Console.WriteLine("cursor: wait");
    }

    public void ResetCursor()
    {
      Console.WriteLine("cursor: reset");
    }

    /// <summary>
    /// Only creates the object; the base class fills in the screen's settings afterwards.
    /// </summary>
    protected override IParentFormContextBase CreateParentContextObject()
    {
      return new COrderParentContext();
    }
  }

  public class COrderLogic : CUIL_BaseForm
  {
    /// <summary>
    /// Message ids that the constructor binds to handlers and that Main sends by these names.
    /// </summary>
    public const int nSave = 1;
    public const int nRefresh = 2;
    public const int nLoad = 3;

    public COrderLogic(ICommonFormParamsBase i_oCommonFormParams)
      : base(i_oCommonFormParams)
    {
      RegisterTask(new CUIT_SimpleTask("save", Save));
      // Names the task by its id "save"; true puts nSave on the primary list.
      AppendMessageId("save", true, nSave);
      RegisterEvent(nRefresh, Refresh);
      // A refresh that arrives while saving is dropped.
      RegisterMessageExclusion(nRefresh, nSave);
      // A long event, so the screen's wait cursor is set before Load runs and reset after it, even
      // though Load throws.
      RegisterLongEvent(nLoad, Load);
    }

    private CMessage Save(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
    {
      // Sent while the save is still being served, so the exclusion drops it and null is printed
      // before "saved" is returned.
      Program.Send(this, i_oInterface, nRefresh);
      return new CMessage("saved");
    }

    private CMessage Refresh(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
    {
      return new CMessage("refreshed");
    }

    private CMessage Load(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
    {
      throw new InvalidOperationException("the database is offline");
    }

    protected override bool IsFormClosingAllowed(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
    {
      // Closing goes ahead only when forced: the first nFormClosing in Main is refused, and after
      // SetForceClosing the second passes.
      return i_bForceClosing;
    }
  }

  public static class Program
  {
    public static void Main()
    {
      // None of the four services may be null; the constructor throws CNullReferenceException
      // naming the missing one.
      CCommonFormParamsBase oSettings = new CCommonFormParamsBase(new CLog(), new CChannel(), new CExceptionFilter(), new CDatabase(), false);
      COrderScreen oScreen = new COrderScreen(oSettings);
      using (COrderLogic oLogic = new COrderLogic(oSettings))
      {
        // Served on its own, the refresh is not excluded and returns "refreshed".
        Send(oLogic, oScreen, COrderLogic.nRefresh);
        Send(oLogic, oScreen, COrderLogic.nSave);
        Send(oLogic, oScreen, COrderLogic.nLoad);
        Send(oLogic, oScreen, CUIL_BaseForm.CMessages.nFormClosing);
        // The flag lives in the shared settings, so the logic built from them sees it on the next
        // closing request.
        oSettings.SetForceClosing();
        Send(oLogic, oScreen, CUIL_BaseForm.CMessages.nFormClosing);
      }
    }

    /// <summary>
    /// Wraps the id in action params with the screen as sender, serves it, and prints the result or
    /// "null". Save also calls this to send a message from inside a handler.
    /// </summary>
    public static void Send(CUIL_BaseForm i_oLogic, CUIF_InterfaceCore i_oScreen, int i_nMessageId)
    {
      IMessage oMessage = i_oLogic.Serve(new CUIF_ActionParams(i_oScreen, null, EventArgs.Empty, i_nMessageId, null), i_oScreen);
      Console.WriteLine("message {0}: {1}", i_nMessageId, oMessage == null ? "null" : oMessage.ToString());
    }
  }
}
