/*
 * Forwards each shape the selector adds to the component-name sign command through its AddShape.
 * Only the constructor taking the command sets the field, so OnAddShape needs an instance built
 * with that constructor.
 */
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.SignCommand
{
  /// <summary>
  /// 选择器侦听类
  /// </summary>
  internal class SignCompNameListener : MIROVIA.SView.Base.Selector.Listener
  {
    private SSignComponentNameCommand _signCompNameCmd;

    /// <summary>
    /// 构造函数
    /// </summary>
    public SignCompNameListener()
      : base()
    {
    }

    public SignCompNameListener(SSignComponentNameCommand signCompNameCmd)
       : base()
    {
      _signCompNameCmd = signCompNameCmd;
    }

    /// <summary>
    /// 添加图元
    /// </summary>
    public override void OnAddShape(MIROVIA.SView.Base.Selector selector, SShape shape)
    {
      _signCompNameCmd.AddShape(shape);
    }
  }
}
