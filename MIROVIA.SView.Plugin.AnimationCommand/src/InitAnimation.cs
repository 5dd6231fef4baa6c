/*
 * Defines an asynchronous command whose OnExecute and OnAsyncExecute bodies are both empty, so
 * running it changes no state.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using UnDoCLI;
namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class InitAnimation : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
            
        }
        public override void OnExecute()
        {
           
        }
    }
}
