namespace Telviro.Interfaces.Common.Layers.DataLayer.Base
{
  /// <summary>
  /// The application database; handed in by the library's caller.
  /// </summary>
  public interface IDatabase
  {
  }
}
