using System.Collections;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Base.Collections
{
  /// <summary>
  /// Named values. An id is declared with AddParam before SetParam writes it, unless the flags
  /// allow otherwise.
  /// </summary>
  public class CParamsContainer
  {
    #region Private attributes
    private readonly Hashtable m_htParams;
    private readonly bool m_bAllowRedeclaration;
    private readonly bool m_bAllowSetUndeclared;
    #endregion Private attributes

    #region Operations
    public CParamsContainer(int i_nCapacity, bool i_bAllowRedeclaration, bool i_bAllowSetUndeclared)
    {
      m_htParams = new Hashtable(i_nCapacity);
      m_bAllowRedeclaration = i_bAllowRedeclaration;
      m_bAllowSetUndeclared = i_bAllowSetUndeclared;
    }

    /// <summary>
    /// Without m_bAllowRedeclaration a second declaration keeps the first value.
    /// </summary>
    public void AddParam(string i_sParamId, object i_oValue)
    {
      bool bContains = m_htParams.ContainsKey(i_sParamId);
      CUfxAssert.Assert(!bContains || m_bAllowRedeclaration, "Parametr jest już zadeklarowany - ParamId({0})", i_sParamId);
      if (bContains && !m_bAllowRedeclaration)
      {
        return;
      }
      m_htParams[i_sParamId] = i_oValue;
    }

    public void AddParam(string i_sParamId)
    {
      AddParam(i_sParamId, null);
    }

    /// <summary>
    /// Without m_bAllowSetUndeclared an undeclared id stores nothing.
    /// </summary>
    public void SetParam(string i_sParamId, object i_oValue)
    {
      bool bContains = m_htParams.ContainsKey(i_sParamId);
      CUfxAssert.Assert(bContains || m_bAllowSetUndeclared, "Parametr nie jest zadeklarowany - ParamId({0})", i_sParamId);
      if (!bContains && !m_bAllowSetUndeclared)
      {
        return;
      }
      m_htParams[i_sParamId] = i_oValue;
    }

    public bool GetParam(string i_sParamId, out object o_oValue)
    {
      o_oValue = m_htParams[i_sParamId];
      return m_htParams.ContainsKey(i_sParamId);
    }
    #endregion Operations
  }
}
