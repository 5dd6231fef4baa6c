/*
 * Refreshes the MoveCameraAlongTracksPage UI each time a single shape is added to the selection.
 * Other selection events fall through to the base listener.
 */
using M3DCLI;
using MIROVIA.SView.Base;


namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class MoveCameraAlongTracksListener : Selector.Listener
    {
        private MoveCameraAlongTracksPage _moveAlongTracks;
        public MoveCameraAlongTracksListener()
        { }
        public MoveCameraAlongTracksListener(MoveCameraAlongTracksPage moveAlongTracks)
        {
            _moveAlongTracks = moveAlongTracks;
        }
        public override void OnAddShape(Selector selector, SShape shape)
        {
            _moveAlongTracks.UpdateUIContent();
        }
    }
}
