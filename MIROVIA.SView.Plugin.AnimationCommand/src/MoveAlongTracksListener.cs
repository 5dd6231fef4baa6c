/*
 * Refreshes the MoveAlongTracksPage UI whenever a single shape is added to the selection. Other
 * selection events keep the base listener's behavior.
 */
using M3DCLI;
using MIROVIA.SView.Base;


namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class MoveAlongTracksListener : Selector.Listener
    {
        private MoveAlongTracksPage _moveAlongTracks;

        public MoveAlongTracksListener()
        { }

        public MoveAlongTracksListener(MoveAlongTracksPage moveAlongTracks)
        {
            this._moveAlongTracks = moveAlongTracks;
        }

        public override void OnAddShape(Selector selector, SShape shape)
        {
            _moveAlongTracks.UpdateUIContent();
        }
    }
}
