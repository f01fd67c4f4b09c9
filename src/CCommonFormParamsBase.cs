/*
 * Bundles the services every form shares (application log, message channel, exception filter and
 * database) with a multi-language database flag and a force-closing flag. The constructor takes
 * all of them at once and keeps them in readonly fields, so they stay fixed for the object's life,
 * and the properties only hand them out. The force-closing flag is the one mutable piece: it
 * starts false and SetForceClosing can only turn it on.
 */
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.DataLayer.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  public class CCommonFormParamsBase : ICommonFormParamsBase_Ufx
  {
    #region Private attributes
    private readonly IApplicationLogCore m_oApplicationLogCore;
    private readonly IExceptionFilter m_oExceptionFilter;
    private readonly IMessageChannel m_oMessageChannel;
    private readonly IDatabase m_oDatabase;
    private readonly bool m_bMultiLanguageDB;
    /// <summary>
    /// Not readonly: it stays false until SetForceClosing is called, and no member here clears it
    /// again.
    /// </summary>
    private bool m_bForceClosing;
    #endregion Private attributes

    #region Operations
    public CCommonFormParamsBase(IApplicationLogCore i_oApplicationLogCore, IMessageChannel i_oMessageChannel, IExceptionFilter i_oExceptionFilter, IDatabase i_oDatabase, bool i_bMultiLanguageDB)
    {
      CUfxAssert.IsNotNull(i_oApplicationLogCore);
      CUfxAssert.IsNotNull(i_oMessageChannel);
      CUfxAssert.IsNotNull(i_oExceptionFilter);
      CUfxAssert.IsNotNull(i_oDatabase);

      m_oApplicationLogCore = i_oApplicationLogCore;
      m_oMessageChannel = i_oMessageChannel;
      m_oExceptionFilter = i_oExceptionFilter;
      m_oDatabase = i_oDatabase;
      m_bMultiLanguageDB = i_bMultiLanguageDB;

      // These checks run after the fields are set, so a null argument throws
      // CNullReferenceException before any caller gets a reference to the object. They run in the
      // order channel, filter, log, database, so with several nulls the first one in that order is
      // reported.
      if (m_oMessageChannel == null)
      {
        throw new CNullReferenceException("Form common params are constructed wihtout message channel");
      }
      if (m_oExceptionFilter == null)
      {
        throw new CNullReferenceException("Form common params are constructed wihtout default exception filter");
      }
      if (m_oApplicationLogCore == null)
      {
        throw new CNullReferenceException("Form common params are constructed wihtout application log");
      }
      if (m_oDatabase == null)
      {
        throw new CNullReferenceException("Form common params are constructed wihtout database object");
      }
    }

    public IMessageChannel p_oMessageChannel
    {
      get
      {
        return m_oMessageChannel;
      }
    }

    public IExceptionFilter p_oExceptionFilter
    {
      get
      {
        return m_oExceptionFilter;
      }
    }

    public IApplicationLogCore p_oApplicationLogCore
    {
      get
      {
        return m_oApplicationLogCore;
      }
    }

    public IDatabase p_oDatabase
    {
      get
      {
        return m_oDatabase;
      }
    }

    public bool p_bMultiLanguageDB
    {
      get
      {
        return m_bMultiLanguageDB;
      }
    }

    public bool p_bForceClosing
    {
      get
      {
        return m_bForceClosing;
      }
    }

    public void SetForceClosing()
    {
      m_bForceClosing = true;
    }
    #endregion Operations
  }
}
