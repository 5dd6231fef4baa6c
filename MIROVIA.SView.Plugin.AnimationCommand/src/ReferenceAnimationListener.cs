/*
 * Forwards selection changes to an SReferenceAnimationCommand: adding a single shape calls Option
 * and clearing calls Clear. Adding several shapes at once is deliberately ignored by an empty
 * override.
 */
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class ReferenceAnimationListener : Selector.Listener
    {
        private SReferenceAnimationCommand m_referenceAnimationCmd;

        public ReferenceAnimationListener()
        { }

        public ReferenceAnimationListener(SReferenceAnimationCommand copyPCSLocationCmd)
        {
            m_referenceAnimationCmd = copyPCSLocationCmd;
        }

        public override void OnAddShape(Selector selector, SShape shape)
        {
            m_referenceAnimationCmd.Option();
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
        }

        public override void OnClear(Selector selector)
        {
            m_referenceAnimationCmd.Clear();
        }
    }
}
