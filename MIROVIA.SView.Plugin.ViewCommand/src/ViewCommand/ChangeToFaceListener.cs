/*
 * Selection listener that forwards each shape added to the selection to a
 * SChangeCameraToFaceCommand. When built with the parameterless constructor it holds no command,
 * and the null-conditional call makes it ignore selections.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    class ChangeToFaceListener : Selector.Listener
    {
        private SChangeCameraToFaceCommand _changeToFace;

        public ChangeToFaceListener()
        {

        }

        public ChangeToFaceListener(SChangeCameraToFaceCommand changeCameraToFace)
        {
            _changeToFace = changeCameraToFace;
        }

        public override void OnAddShape(Selector selector, SShape shape)
        {
            _changeToFace?.ChangeCameraToFace(shape);
        }
    }
}
