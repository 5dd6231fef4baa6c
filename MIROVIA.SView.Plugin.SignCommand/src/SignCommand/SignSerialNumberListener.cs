/*
 * Passes every shape added by the selector to the serial-number sign command through its AddShape.
 * The command is stored only by the one-argument constructor; the parameterless one leaves the
 * field unset, so OnAddShape needs an instance built with the command.
 */
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.SignCommand
{
    /// <summary>
    /// 选择器侦听类
    /// </summary>
    internal class SignSerialNumberListener : MIROVIA.SView.Base.Selector.Listener
    {
        private SSignSerialNumberCommand _signSerialNumberCmd;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SignSerialNumberListener()
          : base()
        {
        }

        public SignSerialNumberListener(SSignSerialNumberCommand signSerialNumberCmd)
           : base()
        {
            _signSerialNumberCmd = signSerialNumberCmd;
        }

        /// <summary>
        /// 添加图元
        /// </summary>
        public override void OnAddShape(MIROVIA.SView.Base.Selector selector, SShape shape)
        {
            _signSerialNumberCmd.AddShape(shape);
        }
    }
}
