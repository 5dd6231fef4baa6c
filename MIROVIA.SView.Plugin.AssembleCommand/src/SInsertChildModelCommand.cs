using MIROVIA.SView.Base;
using System;
using System.Linq;
using System.IO;
using M3DCLI;
using System.Windows.Forms;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;


namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class SInsertChildModelCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        private string strFileFullName;
        private string strParentPlcPath;
        private string strInsertedModelPath;

        public string FileName
        {
            set
            {
                strFileFullName = value;
            }
            get
            {
                return strFileFullName;
            }
        }

        public string ParentPlcPath
        {
            set
            {
                strParentPlcPath = value;
            }
            get
            {
                return strParentPlcPath;
            }
        }

        public string InsertedModelPath
        {
            set
            {
                strInsertedModelPath = value;
            }
            get
            {
                return strInsertedModelPath;
            }
        }
        protected override void OnAsyncExecute(string[] args)
        {
        }

        private void StopAnimation()
        {
            if (sviewControl != null && sviewControl.GetAnimationManager() != null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
        }

        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();
            StopAnimation();
            ModelInsert();
            this.Close();
        }

        private void ModelInsert()
        {
            if (strFileFullName == null || strParentPlcPath == null) return;

            if (strParentPlcPath.Length <= 9 || strParentPlcPath.Substring(0, 9) != "M3D|MAIN|")
            {
                strParentPlcPath = "M3D|MAIN|" + strParentPlcPath;
            }

            SModel parentModel = null;
            if (sviewControl.GetTopModel().GetPath() == strParentPlcPath)
            { 
                parentModel = sviewControl.GetTopModel();
            }
            else
            {
                GetModel(sviewControl.GetTopModel(), ref strParentPlcPath, ref parentModel);
            }
            if (parentModel == null) return;

            ModelInsert(parentModel);
        }
        
        private void ModelInsert(SModel parentModel)
        {
            if (parentModel == null) return;

            SModel newModel = null;

            bool bW3dChildModel = false;
            bool bHtxdChildModel = false;

            String strW3dFileName = strFileFullName;

            int nPoint = strW3dFileName.LastIndexOf('.');

            String strFileType = strW3dFileName.Substring(nPoint + 1, strW3dFileName.Count() - nPoint - 1);
            if (strFileType == "svlx" || strFileType == "SVLX")
            {
                bW3dChildModel = true;
            }
            else if (strFileType == "htxd" || strFileType == "HTXD")
            {
                bHtxdChildModel = true;
            }
            if (bW3dChildModel)
            {
                InsertModelUserDefinedAttribute(strW3dFileName);
                newModel = sviewControl.ModelManager.AddTo(strW3dFileName, parentModel);
                if (newModel != null)
                {
                    GetUnDoRecorder().BeginRecord(MIROVIA.SView.Base.Utils.ControlResource.FindString("Undo_InsertModel") + "-" + newModel.GetName());
                    GetUnDoRecorder().CreateInstance(newModel, parentModel);
                    GetUnDoRecorder().EndRecord(true);
                }
            }
            else if (bHtxdChildModel)
            {
                string strTempFileName = sviewControl.GetSViewDesignerTempPath();
                string strHtxdName = strW3dFileName.Substring(strW3dFileName.LastIndexOf('\\') + 1);
                strTempFileName = strTempFileName + strHtxdName.Substring(0, strHtxdName.IndexOf('.')) + ".svlx";

                CopyFile(strW3dFileName, strTempFileName);

                InsertModelUserDefinedAttribute(strTempFileName);

                newModel = sviewControl.ModelManager.AddTo(strTempFileName, parentModel);
                if (newModel != null)
                {
                    GetUnDoRecorder().BeginRecord(MIROVIA.SView.Base.Utils.ControlResource.FindString("Undo_InsertModel") + "-" + newModel.GetName());
                    GetUnDoRecorder().CreateInstance(newModel, parentModel);
                    GetUnDoRecorder().EndRecord(true);
                }

                if (File.Exists(strTempFileName))
                {
                    File.Delete(strTempFileName);
                }
            }

            if (newModel == null) return;
            
            string strPath = newModel.GetPath();
            strInsertedModelPath = strPath.Substring(9);
        }

        private void InsertModelUserDefinedAttribute(String strFileName)
        {
            SUserDefinedAttributeReader reader = new SUserDefinedAttributeReader(strFileName, true);
            reader.ReadFile();
        }
        private void CopyFile(String strSrcFileName, String strDesFileName)
        {
            if (!File.Exists(strSrcFileName))
			{
				return;
			}
            File.Copy(strSrcFileName, strDesFileName, true);
        }

        private void DelectDir(string srcPath)
        {
            DirectoryInfo dir = new DirectoryInfo(srcPath);
            FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
            foreach (FileSystemInfo file in fileinfo)
            {
                if (file is DirectoryInfo)            //判断是否文件夹
                {
                    DirectoryInfo subdir = new DirectoryInfo(file.FullName);
                    subdir.Delete(true);          //删除子目录和文件
                }
                else
                {
                    File.Delete(file.FullName);      //删除指定文件
                }
            }
        }

        

        private bool GetModel(SModel modelTree, ref string strPath, ref SModel retModel)
        {
            if (modelTree == null || strPath == null) return false;
            if (modelTree.GetChildren() == null) return false;

            foreach (SModel model in modelTree.GetChildren())
            {
                if (strPath.Equals(model.GetPath()))
                {
                    retModel = model;
                    return true;
                }
            }

            foreach (SModel model in modelTree.GetChildren())
            {
                bool bRet = GetModel(model, ref strPath, ref retModel);

                if (bRet)
                {
                    return bRet;
                }
            }
            return false;
        }
    }
}
