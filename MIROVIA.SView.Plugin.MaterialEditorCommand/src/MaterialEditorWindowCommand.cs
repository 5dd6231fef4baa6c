using System.Windows;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// 材质编辑器：显示材质编辑窗口；窗口关闭（隐藏）时取消命令，工具条据此刷新材质库面板。
    /// </summary>
    public class MaterialEditorWindowCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;
        private MaterialEditorWindow _editorWindow = null;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            _editorWindow = sviewControl.MaterialWindow as MaterialEditorWindow;
            if (_editorWindow == null)
            {
                _editorWindow = new MaterialEditorWindow(sviewControl);
                sviewControl.MaterialWindow = _editorWindow;
                _editorWindow.Owner = Application.Current.MainWindow;
                _editorWindow.IsVisibleChanged += EditorWindow_IsVisibleChanged;
                _editorWindow.Show();
            }
            else
            {
                _editorWindow.IsVisibleChanged += EditorWindow_IsVisibleChanged;
                _editorWindow.Visibility = Visibility.Visible;
                _editorWindow.InitData();
            }
        }

        private void EditorWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!_editorWindow.IsVisible)
            {
                _editorWindow.IsVisibleChanged -= EditorWindow_IsVisibleChanged;
                Cancel();
            }
        }
    }
}
