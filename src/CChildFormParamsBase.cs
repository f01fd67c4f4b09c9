namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
  //szablon dla parametrów formatki potomnej
  public class CChildFormParamsBase
  {
    public CChildFormParamsBase()
    {
    }
  }
}
