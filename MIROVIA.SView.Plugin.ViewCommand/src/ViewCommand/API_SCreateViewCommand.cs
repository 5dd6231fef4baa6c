/*
 * Creates a user view of the current model in one of three forms chosen by UpdateModel, saves a
 * PNG snapshot of the control named after the view's ID, and lists the view on the ViewPage and
 * ModelPage panes. OnExecute runs the sequence: it adds the view to the view manager, makes it
 * current through a call named to leave the viewer unchanged, and calls SaveScreenShot for the
 * image. When Undo is set, the creation is recorded as one undo step. Callers set UpdateModel,
 * ViewName and Undo before execution, and CurrentSModelView exposes the view that was created.
 * openModel is a separate helper that replaces one image inside the ViewImages folder of a zip
 * archive.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using SyriNex;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    public class API_SCreateViewCommand : SAsyncCommand
    {
        #region private parameter

        private SViewControl sviewControl = null;
        /// <summary>
        /// Defaults to 1, so a model-and-attribute view is created unless a caller picks 0 or 2.
        /// With any other value no creation branch runs, and whatever _currentSModelView already
        /// holds is the object that gets added.
        /// </summary>
        private int _updateModel = 1;
        private SModelView _currentSModelView;
        /// <summary>
        /// When this is null, OnExecute names the view after the current time instead.
        /// </summary>
        private string viewName;
        #endregion

        #region Command Parameter
        /// <summary>
        /// 更新的内容：0 相机，1 模型及属性，2 模型状态
        /// </summary>
        public int UpdateModel
        {
            get { return _updateModel; }
            set
            {
                _updateModel = value;
            }
        }
        public SModelView CurrentSModelView
        {
            get { return _currentSModelView; }
            set { _currentSModelView = value; }
        }
        public string ViewName
        {
            get { return viewName; }
            set { viewName = value; }
        }

        /// <summary>
        /// 是否可撤销
        /// </summary>
        public bool Undo
        {
            set;
            get;
        }
        #endregion

        /// <summary>
        /// 命令的异步执行方法
        /// </summary>
        /// <param name="args">参数</param> ;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            // With no top model there is nothing to capture, so the command closes without
            // creating a view.
            if(sviewControl.GetTopModel() == null)
            {
                Close();
                return;
            }

            sviewControl = GetManager().GetSView();
            // A timestamp down to hundredths of a second, used only as the fallback name when
            // ViewName is null.
            string tempName = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ff");
//创建状态的时候包括添加到列表
            if (UpdateModel == 1)
                _currentSModelView = sviewControl.ModelViewManager.Create(SModelViewType.UserView, viewName == null ? tempName : viewName);
            else if (UpdateModel == 0)
                _currentSModelView = sviewControl.ModelViewManager.CreateCameraView(SModelViewType.UserView, viewName == null ? tempName : viewName);
            else if (UpdateModel == 2)
                _currentSModelView = sviewControl.ModelViewManager.CreateModeState(SModelViewType.UserView, viewName == null ? tempName : viewName);

            sviewControl.ModelViewManager.Add(_currentSModelView);
            sviewControl.ModelViewManager.SetCurrentModelViewWithoutChangeViewer(_currentSModelView);

//保存截图
            string dir = sviewControl.ReadFilePath;
            // Images go into a ViewImages folder under the designer temp path, which is created on
            // first use. Each file is named View_<id>.png, so a later capture for the same ID
            // replaces it.
            string screenshotPath = sviewControl.GetSViewDesignerTempPath() + "\\ViewImages";
            if (!Directory.Exists(screenshotPath))
            {
                Directory.CreateDirectory(screenshotPath);
            }
            string screenshotFile = screenshotPath + "\\" + "View_" + _currentSModelView.GetID().ToString() + ".png";
            // The returned flag is not checked here.
            SaveScreenShot(screenshotFile);

            CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
            // BeginRecord labels the undo step with a localized name plus the view name. The
            // matching EndRecord is held back until after the pane updates below.
            if (Undo == true)
            {
                unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_CreateView") + "-" + _currentSModelView.GetName());

                unDoRecorder.CreateModelView(_currentSModelView, sviewControl.GetTopModel());
            }

            // The command closes before the panes are told about the view and before the undo
            // record ends. Both later steps use the view and the recorder already held in locals.
            Close();

            // The view is listed on two panes: on ViewPage with no group, and on ModelPage under
            // the localized custom-view heading.
            EditObjectToPane("ViewPage", "", "", _currentSModelView, (int)SPaneEditType.ADD, true);
            EditObjectToPane("ModelPage", ControlResource.FindString("Model_CustomView"), "", _currentSModelView, (int)SPaneEditType.ADD, true);
            if (Undo == true)
            {
                unDoRecorder.EndRecord(true);
            }
        }

        /// <summary>
        /// Renders the control into a bitmap and encodes it as a single-frame PNG. Returns true if
        /// the file exists afterwards, and returns false without rendering when no control has been
        /// fetched yet.
        /// </summary>
        private bool SaveScreenShot(string filePath)
        {
            if (sviewControl == null)
            {
                return false;
            }
//生成截图
            int pixelWidth = (int)sviewControl.Width;
            int pixelHeight = (int)sviewControl.Height;

            // Width and Height are truncated to int, and at 96 DPI one unit maps to one pixel. For
            // example, a 1024.6 x 768 control yields a 1024 x 768 image.
            RenderTargetBitmap rtb = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(sviewControl);

//保存图片
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            // File.Create overwrites any existing file with the same path.
            using (Stream stream = File.Create(filePath))
            {
                encoder.Save(stream);
            }

//判断文件是否存在
            if (File.Exists(filePath))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 替换zip文件中的视图图片
        /// </summary>
        public void openModel(string imagesThumbPath, string imagesPath)
        {
            // Opens the archive at imagesPath with UTF-8 entry names. If the image at
            // imagesThumbPath exists, the first entry under ViewImages/ with the same file name is
            // removed, the image is added to that folder, and the archive is saved. When the image
            // file is missing, nothing is changed or saved.
            using (Ionic.Zip.ZipFile z = new Ionic.Zip.ZipFile(imagesPath, Encoding.UTF8))
            {
//删除图片
                if (File.Exists(imagesThumbPath))
                {
                    // Takes the file name after the last backslash, so a\b\View_5.png gives
                    // View_5.png. With no backslash, index is -1 and the whole path is used.
                    int index = imagesThumbPath.LastIndexOf("\\");
                    string name = imagesThumbPath.Substring(index + 1, imagesThumbPath.Length - index - 1);
                    foreach (Ionic.Zip.ZipEntry entry in z.Entries)
                    {
                        string fileName = entry.FileName;
                        int slashIndex = fileName.LastIndexOf("/");
                        // Root-level entries have no slash and are skipped. Only entries whose
                        // folder part is exactly ViewImages match, so x/ViewImages/View_5.png does
                        // not.
                        if (slashIndex > 0)
                        {
                            int allCount = fileName.Length;

                            string folderName = fileName.Substring(0, slashIndex);
                            string entryName = fileName.Substring(slashIndex + 1, allCount - slashIndex - 1);
                            if (folderName == "ViewImages" && entryName == name)
                            {
                                z.RemoveEntry(entry.FileName);
                                // Breaking straight after RemoveEntry removes at most one match
                                // and stops the loop from walking on over the collection it just
                                // changed.
                                break;
                            }
                        }
                    }
                    // AddFile places the image under the ViewImages directory in the archive, and
                    // Save writes the removal and the addition together.
                    z.AddFile(imagesThumbPath, "./ViewImages");
                    z.Save();
                }
            }
        }
    }
}
