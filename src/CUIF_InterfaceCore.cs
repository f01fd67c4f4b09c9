/*
 * Abstract base for a form's interface object. It holds the common form params and the parent's
 * MDI flag, builds parent contexts for child forms, and keeps a named parameter container for the
 * form. A subclass must call Ctor_Init before it uses the protected accessors, declare its
 * parameters with Ctor_DeclareFormParam, and implement CreateParentContextObject.
 * CreateParentContext then initializes that object with this form's params and calls the
 * InitParentContextObject hook.
 */
using System;

using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Collections;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  public abstract class CUIF_InterfaceCore : IUIF_InterfaceCore
  {
    #region Protected attributes
    protected ICommonFormParamsBase m_oCommonFormParams;
    protected bool m_bParentIsMDI;
    /// <summary>
    /// Named form parameters: declare each one with Ctor_DeclareFormParam before SetFormParam and
    /// GetFormParam use it.
    /// </summary>
    protected CParamsContainer m_oFormParams = new CParamsContainer(1, false, false);
    #endregion Protected attributes

    #region Constructors
    protected CUIF_InterfaceCore()
    {
    }
    #endregion Constructors

    #region Operations
    protected abstract IParentFormContextBase CreateParentContextObject();

    protected void Ctor_Init(ICommonFormParamsBase i_oCommonFormParams, bool i_bParentIsMDI)
    {
      CUfxAssert.IsNotNull(i_oCommonFormParams);
      m_bParentIsMDI = i_bParentIsMDI;
      m_oCommonFormParams = i_oCommonFormParams;
      if (m_oCommonFormParams == null)
      {
        throw new CNullReferenceException("Form interface construction without common form params");
      }
    }

    public IParentFormContextBase CreateParentContext(bool i_bDialog)
    {
      IParentFormContextBase oParentContext = this.CreateParentContextObject();
      // The created object must also implement IParentFormContextBase_Ufx, because only that
      // interface exposes Ctor_Init; otherwise null is returned.
      IParentFormContextBase_Ufx oParentContext_Ufx = oParentContext as IParentFormContextBase_Ufx;
      if (oParentContext_Ufx == null)
      {
        CUfxAssert.Impossible("oParentContext as IParentFormContextBase_Ufx == null");
        return null;
      }
      // The child context is MDI only when the parent is MDI and the child is not a dialog. With
      // m_bParentIsMDI true and i_bDialog true, the context gets false.
      oParentContext_Ufx.Ctor_Init(m_oCommonFormParams, !i_bDialog && m_bParentIsMDI);

      InitParentContextObject(oParentContext_Ufx);
      return oParentContext;
    }

    /// <summary>
    /// Empty hook that runs after Ctor_Init, so overrides see an initialized context.
    /// </summary>
    protected virtual void InitParentContextObject(IParentFormContextBase io_oParentContext)
    {
    }

    protected void Ctor_DeclareFormParam(string i_sParamId, Object i_oValue)
    {
      // A null or empty name is rejected without touching the container; each parameter method has
      // the same guard.
      if (CStringExt.IsNullOrEmpty(i_sParamId))
      {
        CUfxAssert.Impossible("i_sParamId is null or empty");
        return;
      }
      m_oFormParams.AddParam(i_sParamId, i_oValue);
    }

    protected void Ctor_DeclareFormParam(string i_sParamId)
    {
      if (CStringExt.IsNullOrEmpty(i_sParamId))
      {
        CUfxAssert.Impossible("i_sParamId is null or empty");
        return;
      }
      m_oFormParams.AddParam(i_sParamId);
    }

    protected void SetFormParam(string i_sParamId, Object i_oValue)
    {
      if (CStringExt.IsNullOrEmpty(i_sParamId))
      {
        CUfxAssert.Impossible("i_sParamId is null or empty");
        return;
      }
      m_oFormParams.SetParam(i_sParamId, i_oValue);
    }

    protected Object GetFormParam(string i_sParamId)
    { 
      if (CStringExt.IsNullOrEmpty(i_sParamId))
      {
        CUfxAssert.Impossible("i_sParamId is null or empty");
        return null;
      }
      Object oValue;
      bool blFound = m_oFormParams.GetParam(i_sParamId, out oValue);
      // Returns null both for an unknown name and for a parameter whose value is null, so callers
      // cannot tell the two cases apart here.
      if (!blFound)
      {
        return null;
      }
      return oValue;
    }

    #endregion Operations

    #region Protected accessors
    protected ICommonFormParamsBase p_oCommonFormParams
    {
      get 
      {
        return m_oCommonFormParams;
      }
    }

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
    #endregion Protected accessors
  }
}
