/*
 * Context a form hands to its child forms: the common form params plus whether the parent is an
 * MDI container, with the shared services read through the params. It supports two-step
 * construction: the parameterless constructor leaves it empty and Ctor_Init fills it.
 * CUIF_InterfaceCore.CreateParentContext takes that path through the IParentFormContextBase_Ufx
 * interface.
 */
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  public class CParentFormContextBase : IParentFormContextBase_Ufx
  {
    #region Private attributes
    private bool m_bParentIsMDI;
    private ICommonFormParamsBase m_oCommonFormParams;
    #endregion Private attributes

    #region Operations
    protected CParentFormContextBase()
    {
    }

    protected CParentFormContextBase(ICommonFormParamsBase i_oCommonFormParams, bool i_bParentIsMDI)
    {
      Ctor_Init(i_oCommonFormParams, i_bParentIsMDI);
    }

    public void Ctor_Init(ICommonFormParamsBase i_oCommonFormParams, bool i_bParentIsMDI)
    {
      CUfxAssert.IsFirstAssignment_NotNull(m_oCommonFormParams, i_oCommonFormParams);
      // The flag is stored as given; CreateParentContext has already turned it off for dialogs.
      m_bParentIsMDI = i_bParentIsMDI;
      m_oCommonFormParams = i_oCommonFormParams;
      if (m_oCommonFormParams == null)
      {
        throw new CNullReferenceException("Form parent context is constructed wihtout common params");
      }
    }

    /// <summary>
    /// Until Ctor_Init has run, m_oCommonFormParams is null, so this and the other delegating
    /// properties throw NullReferenceException.
    /// </summary>
    public IMessageChannel p_oMessageChannel
    {
      get
      {
        return m_oCommonFormParams.p_oMessageChannel;
      }
    }

    public bool p_bParentIsMDI
    {
      get
      {
        return m_bParentIsMDI;
      }
    }

    public IExceptionFilter p_oExceptionFilter
    {
      get
      {
        return m_oCommonFormParams.p_oExceptionFilter;
      }
    }

    public IApplicationLogCore p_oApplicationLogCore
    {
      get
      {
        return m_oCommonFormParams.p_oApplicationLogCore;
      }
    }

    public ICommonFormParamsBase p_oCommonFormParams
    {
      get
      {
        return m_oCommonFormParams;
      }
    }
    #endregion 
  }
}
