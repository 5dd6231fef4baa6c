/*
 * Ends undo recording for commands with IsEnableUndo set, passing true to EndRecord on COMPLETED
 * and false on CANCLED.
 */
namespace MIROVIA.SView.Base
{
    /// <summary>
    /// 命令监听实现类
    /// </summary>
    public class SCommandListener : ISCommandListener
    {
        public void SCommandEventHandler(SCommand cmd, SCommandEventArgs commandEventArgs)
        {
            // Commands without undo are ignored for every event.
            if (cmd.IsEnableUndo)
            {
                switch (commandEventArgs.CommandEvent)
                {
                    // STARTED needs nothing here.
                    case SCommandEvent.STARTED:
                        break;
                    case SCommandEvent.COMPLETED:
                        if (cmd.IsEnableUndo)
                        {
                            // GetUnDoRecorder returns null without a manager, so the command must
                            // have one at this point.
                            cmd.GetUnDoRecorder().EndRecord(true);
                        }
                        else
                        {
                            cmd.GetUnDoRecorder().EndRecord(false);
                        }
                        break;
                    case SCommandEvent.CANCLED:
                        cmd.GetUnDoRecorder().EndRecord(false);
                        break;
                    default:
                        break;
                }
            }

        }
    }
}
