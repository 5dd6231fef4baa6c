/*
 * The before/after notices of a JSON script's actions and commands, which the wrapper hands on
 * to its ActiveX host (CSViewDesignerWrap.AddEvents creates one handler of each). Each carries
 * the sender and the action or command text.
 */
namespace MIROVIA.SView.JsonScript
{
    public delegate void Action_ExecuteBefore(object sender, string strAction);

    public delegate void Action_ExecuteAfter(object sender, string strAction);

    public delegate void Command_ExecuteBefore(object sender, string strCommand);

    public delegate void Command_ExecuteAfter(object sender, string strCommand);
}
