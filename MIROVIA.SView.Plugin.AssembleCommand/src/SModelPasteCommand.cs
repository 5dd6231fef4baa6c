/*
 * Pastes clipboard models under the first selected model, shifted by an offset the user chooses.
 * OnExecute validates the clipboard and selection in PreCheck, shows a SetOffset page in the
 * WorkshopsPage pane and returns without closing. The command stays open until the page raises its
 * result event, and PassResult then stores the offsets, pastes on confirm, removes the page and
 * closes. Copied models are duplicated with CopyTo and shifted; cut models are moved with MoveTo
 * and shifted, and the cut entry is cleared from the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using SyriNex;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 模型拷贝命令
    /// </summary>
    class SModelPasteCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        // 拷贝时设置偏移量
        private SetOffset g_setoffsetDlg = null;     
        /// <summary>
        /// Added to the translation terms of each pasted model's placement matrix; these values
        /// stay 0 unless the page confirms.
        /// </summary>
        private float xOffset;
        private float yOffset;
        private float zOffset;

        /// <summary>
        /// The paste target. PreCheck sets it to the first selected model, and both paste paths
        /// read it.
        /// </summary>
        private SModel parentModel;


        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (!PreCheck())
            {
                this.Close();
                return;
            }

            // There is no Close here; closing is left to PassResult.
            LoadOffsetControl();
        }

        #region 动态加载拷贝时候的偏移UI

        private void LoadOffsetControl()
        {
            g_setoffsetDlg = new SetOffset();
            // PassResult is the only path that closes the command after this point.
            g_setoffsetDlg.resultEvent += new PassResultHandler(PassResult);

            // 确定偏移量。
            SetPaneVisibly("WorkshopsPage", true);
            // The pane is shown through the delegate set by SetPaneVisiblityHandle before the page
            // is added; without that delegate the pane's visibility is left as it is.
            base.AddPageToPane(g_setoffsetDlg, "WorkshopsPage");
        }

        /// <summary>
        /// 传递“确定偏移” 命令执行后的状态。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="status">
        /// 执行状态: 
        /// 0: 取消，退出UI
        /// 1：确认，执行操作，退出UI
        /// </param>
        /// <param name="xOffset">确定后，所得的 xOffset  偏移值</param>
        /// <param name="yOffset">确定后，所得的 yOffset  偏移值</param>
        /// <param name="zOffset">确定后，所得的 zOffset  偏移值</param>
        private void PassResult(object sender, int status, float xOffset, float yOffset, float zOffset)
        {
            switch (status)
            {
                case 0:
                    base.AddPageToPane(null, "WorkshopsPage");
                    break;
                case 1:
                    {
                        this.xOffset = xOffset;
                        this.yOffset = yOffset;
                        this.zOffset = zOffset;

                        base.AddPageToPane(null, "WorkshopsPage");
                        PasteModels();
                        break;
                    }
                // Any other status leaves the page in the pane but still closes the command.
                default:
                    break;
            }

            this.Close();
        }

        #endregion



        private bool PreCheck()
        {
            bool bCanPaste = true;
            if (sviewControl == null)
            {
                return false;
            }

            bool bCut = false;
            // The copy entry is read first, and the cut entry only when the copy entry is absent,
            // so a list present under both keys is treated as a copy.
            List<SModel> copyModels = sviewControl.Clipboard.GetData("ModelsCopy") as List<SModel>;
            if (copyModels == null)
            {
                copyModels = sviewControl.Clipboard.GetData("ModelsCut") as List<SModel>;
                bCut = true;
            }

            if (copyModels == null || copyModels.Count <= 0)
            {
                return false;
            }

            Selector selector = sviewControl.Selector;
            if (selector == null || selector.GetModels() == null)
            {
                return false;
            }

            if (sviewControl.ModelManager == null)
            {
                return false;
            }

            List<SModel> parentModels = selector.GetModels();
            if (parentModels.Count <= 0)
            {
                return false;
            }

            parentModel = parentModels[0];

            if (parentModel == null)
            {
                return false;
            }

            // Cut models cannot be pasted into one of themselves. For example, cutting A and B
            // while A is selected shows the PasteInfo message. Only identity with the target is
            // checked, not ancestry.
            if (bCut)
            {
                bool bParent = false;
                foreach (SModel model in copyModels)
                {
                    if (model == parentModel)
                    {
                        bParent = true;
                        break;
                    }
                }
                if (bParent)
                {
                    MessageBox.Show(ControlResource.FindString("PasteInfo"));
                    return false;
                }
            }
            return bCanPaste;
        }

        private void PasteModels()
        {
            if (sviewControl.Selector == null)
            {
                return;
            }

            // Uses the same key priority as PreCheck: copy wins over cut.
            List<SModel> copyModels = sviewControl.Clipboard.GetData("ModelsCopy") as List<SModel>;
            if (copyModels != null)
            {
                PasteModels_Copy(ref copyModels);
                return;
            }
            List<SModel> cutModels = sviewControl.Clipboard.GetData("ModelsCut") as List<SModel>;
            if (cutModels != null)
            {
                PasteModels_Cut(ref cutModels);
            }
        }

        private void PasteModels_Copy(ref List<SModel> modelLists)
        {
            if (modelLists == null || modelLists.Count <= 0)
            {
                return;
            }

            //拷贝模型从内存的角度来说，永远是创建模型
            List<SModel> pasteList = sviewControl.ModelManager.CopyTo(modelLists, parentModel);

            // CopyTo returns the new models, and each one gets the offsets added to m_m03, m_m13
            // and m_m23. For example, a copy at x 10 pasted with xOffset 5 ends at x 15.
            for (int i = 0; i < pasteList.Count; i++)
            {
                //  重设偏移量后，再粘贴
                SModel model = pasteList[i];
                if (model != null)
                {
                    Matrix3x4 modelMatrix = model.GetPlcMatrix();
                    modelMatrix.m_m03 += xOffset;
                    modelMatrix.m_m13 += yOffset;
                    modelMatrix.m_m23 += zOffset;
                    sviewControl.ModelManager.SetTransform(model, modelMatrix, 1);
                }
            }

            string strName = "";
            // The undo label uses the first name, with '...' appended when more models were
            // pasted; an empty list gives an empty name.
            if (pasteList.Count == 1)
            {
                strName = pasteList[0].GetName();
            }
            else if (pasteList.Count > 1)
            {
                strName = pasteList[0].GetName() + "...";
            }

            // The undo record is written after the copies have been created and offset.
            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_CopyModel") + "-" + strName);
            for (int i = 0; i < pasteList.Count; i++)
            {
                SModel model = pasteList[i];
                if (model != null)
                {
                    GetUnDoRecorder().CreateInstance(model, parentModel);
                }
            }
            GetUnDoRecorder().EndRecord(true);
        }

        private void PasteModels_Cut(ref List<SModel> modelLists)
        {
            if (modelLists == null || modelLists.Count <= 0)
            {
                return;
            }
            // Repeats the PreCheck guard against pasting into one of the cut models.
            bool bParent = false;
            foreach (SModel model in modelLists)
            {
                if (model == parentModel)
                {
                    bParent = true;
                    break;
                }
            }
            if (bParent)
            {
                MessageBox.Show(ControlResource.FindString("PasteInfo"));
                return;
            }

            string strName = "";
            if (modelLists.Count == 1)
            {
                strName = modelLists[0].GetName();
            }
            else if (modelLists.Count > 1)
            {
                strName = modelLists[0].GetName() + "...";
            }

            // Each move is logged with the model's current parent before MoveTo replaces it.
            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_CopyModel") + "-" + strName);
            for (int i = 0; i < modelLists.Count; i++)
            {
                SModel model = modelLists[i];
                if (model != null)
                {
                    //记录日志
                    GetUnDoRecorder().MoveInstance(model, model.GetParent(), parentModel);
                }
            }
            //记录日志，在此之前
            sviewControl.ModelManager.MoveTo(modelLists, parentModel);
            // The offsets are applied after EndRecord, outside the recorded move.
            GetUnDoRecorder().EndRecord(true);

            //重设模型的变换矩阵
            for (int i = 0; i < modelLists.Count; i++)
            {
                SModel model = modelLists[i];
                if (model != null)
                {
                    Matrix3x4 modelMatrix = model.GetPlcMatrix();
                    modelMatrix.m_m03 += xOffset;
                    modelMatrix.m_m13 += yOffset;
                    modelMatrix.m_m23 += zOffset;
                    sviewControl.ModelManager.SetTransform(model, modelMatrix, 1);
                }
            }
            //清除掉“贴剪切”的数据
            sviewControl.Clipboard.SetData("ModelsCut", null);
        }

        #region Dock控制委托

        /// <summary>
        /// Signature of the pane-visibility callback: it takes a pane name and the visibility
        /// wanted.
        /// </summary>
        public delegate void PaneVisiblityHandle(string paneName, bool isVisibly);

        /// <summary>
        /// DockingControl 的 PaneVisiblityEvent 属性：
        /// Pane 控制委托
        /// </summary>
        protected event PaneVisiblityHandle PaneVisiblityEvent;

        /// <summary>
        /// Replaces any earlier handler rather than adding to it, so only the last one set is
        /// called.
        /// </summary>
        public void SetPaneVisiblityHandle(PaneVisiblityHandle function)
        {
            this.PaneVisiblityEvent = function;
        }

        /// <summary>
        /// Does nothing when no handler has been set.
        /// </summary>
        protected void SetPaneVisibly(string paneName, bool isVisibly)
        {
            if (PaneVisiblityEvent != null)
            {
                PaneVisiblityEvent.Invoke(paneName, isVisibly);
            }
        }

        #endregion
    }


}
