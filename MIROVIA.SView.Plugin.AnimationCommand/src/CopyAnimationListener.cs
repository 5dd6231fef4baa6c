/*
 * Forwards selection changes to an SCopyAnimationCommand: adding one shape or many calls Option,
 * and clearing the selection calls Clear. Events only reach a command when it was passed to the
 * second constructor.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using System.Windows;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class CopyAnimationListener : Selector.Listener
    {
        private SCopyAnimationCommand m_copyPCSLocationCmd;

        public CopyAnimationListener()
        { }

        public CopyAnimationListener(SCopyAnimationCommand copyPCSLocationCmd)
        {
            m_copyPCSLocationCmd = copyPCSLocationCmd;
        }

        public override void OnAddShape(Selector selector, SShape shape)
        {
            m_copyPCSLocationCmd.Option();
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            m_copyPCSLocationCmd.Option();
        }

        public override void OnClear(Selector selector)
        {
            m_copyPCSLocationCmd.Clear();
        }
    }
}
