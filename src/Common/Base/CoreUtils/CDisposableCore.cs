using System;

namespace Telviro.Common.Base.CoreUtils
{
  /// <summary>
  /// Dispose() hands on to Dispose(bool), which derived classes override.
  /// </summary>
  public abstract class CDisposableCore : IDisposable
  {
    public void Dispose()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool i_bDisposing)
    {
    }
  }
}
