/*
 * Forwards context-menu commands from the key-frame edit page to the plugin manager. The play
 * command becomes a "Play" command with PlayMode 4. Every other command name goes to
 * "KeyFrameEdit" together with the page, so that handler knows which page to operate on.
 */
using System.Collections.Generic;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class BehaviorActionContextMenuManager : ContextMenuManager
    {
        private KeyFrameEditPage _pKeyFrameEditPage;
        public BehaviorActionContextMenuManager(KeyFrameEditPage pKeyFrameEditPage)
        {
            this._pKeyFrameEditPage = pKeyFrameEditPage;
        }
        
        protected override void ExcuteCmd(string commandName)
        {
            // Only this exact name triggers playback, and any other name falls through to the
            // KeyFrameEdit branch below.
            if (commandName == "KeyFrameEdit_Play")
            {
                // If no behavior action is loaded, the play command is ignored without sending
                // anything.
                if (_pKeyFrameEditPage.behaviorActionControl.SBehaviorAction != null)
                {
                    PluginManager pPluginMgr = GetPluginManager();
                    Dictionary<string, object> Args = new Dictionary<string, object>();
                    Args.Add("PlayMode", 4);
                    pPluginMgr.ExecuteCmd("Play", Args);
                }
            }
            else
            {
                PluginManager pPluginMgr = GetPluginManager();
                Dictionary<string, object> Args = new Dictionary<string, object>();
                Args.Add("OperationName", commandName);
                Args.Add("KeyFrameEditControl", _pKeyFrameEditPage);
                pPluginMgr.ExecuteCmd("KeyFrameEdit", Args);
            }
        }
    }
}
