/*
 * Hides models either from the current selection or, when API is true, from a semicolon-separated
 * list of model paths. In selection mode every selected model is hidden and the selection is
 * cleared. In API mode each path is normalized by PathToLower, prefixed with M3D|MAIN| when
 * missing, looked up in the view and set to the Visible flag; Result tells whether any path
 * matched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using System.Windows.Forms;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 隐藏当前选定模型
    /// 
    /// 注意：由于可以使用API的方式调用，所以此命令仅仅直接用于API的调用，另外需要撤销及重做的方式在外部执行（使用编辑对象方式）
    /// </summary>
    class SModelHideCommand : SAsyncCommand
    {
        private SViewControl sviewControl;

        public bool API
        {
            get;
            set;
        }

        //用于API的方式调用
        public string ModelPath
        {
            get;
            set;
        }

        public bool Visible
        {
            get;
            set;
        }
        //API调用结果
        public bool Result
        {
            get;
            set;
        }

        /// <summary>
        /// Resets the API properties to their defaults: selection mode, no paths, visible, and no
        /// result.
        /// </summary>
        protected override void OnAsyncExecute(string[] args)
        {
            API = false;
            ModelPath = "";
            Visible = true;
            Result = false;
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (API == false)
            {
                //隐藏指定模型
                HideSelectedModel();
            }
            else
            {
                // An empty path string leaves Result at its current value.
                if (!ModelPath.Equals(""))
                {
                    Result = HideModel();
                }
            }
            this.Close();
        }

        private bool HideModel()
        {
            if (sviewControl == null)
            {
                return false;
            }

            bool bResult = false;
            
            // Splits on a literal semicolon; empty pieces, such as those from a trailing ';', are
            // skipped below.
            string[] paths = Regex.Split(ModelPath, ";", RegexOptions.IgnoreCase);
            foreach (string path in paths)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    string likePath = PathToLower(path);

                    string sStart = "";
                    // The prefix check is case-sensitive and needs at least one character after
                    // the prefix, so a path equal to the bare prefix gets prefixed a second time.
                    if (likePath.Length > 9 && likePath.Substring(0, 9) == "M3D|MAIN|")
                    {
                        sStart = likePath;
                    }
                    else
                    {
                        sStart = "M3D|MAIN|" + likePath;
                    }
                    SModel model = sviewControl.GetModelByPath(sStart);                    
                    if (model != null)
                    {
                        model.SetVisible(Visible);
                        // Result becomes true once any path resolves, even if other paths do not.
                        bResult = true;
                    }
                }
            }
            return bResult;
        }
        /// <summary>
        /// Keeps everything up to the first 'PATH' and the character after it, and lower-cases the
        /// rest; for example 'A|PATH:X|Y' becomes 'A|PATH:x|y'. A string without 'PATH' is returned
        /// unchanged.
        /// </summary>
        public static String PathToLower(String strPath)
        {
            String sResult = "";
            int nResPos = strPath.IndexOf("PATH");
            if (nResPos == -1)
            {
                return strPath;
            }
            sResult = strPath.Substring(0, nResPos + 5);
            String substr = strPath.Substring(nResPos + 5).ToLower();
            sResult += substr;
            return sResult;
        } 
        private void HideSelectedModel()
        {
            if (sviewControl == null)
            {
                return;
            }
            Selector selector = sviewControl.Selector;
            if (selector == null)
            {
                return;
            }
            List<SModel> listSModels = selector.GetModels();
            for (int i = 0; i < listSModels.Count; i++)
            {
                SModel model = listSModels[i];
                if (model != null)
                {
                    HideModel(model);
                }
            }

            // The selection is cleared once all selected models are hidden.
            selector.Clear();
        }
        private void HideModel(SModel model)
        {
            if (model == null)
            {
                return;
            }
            model.SetVisible(false);
        }
    }
}
