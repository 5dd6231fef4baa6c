/*
 * Gives every model in the tree under the view's top model a random color, and models that share
 * an SVL id get the same color. OnExecute fetches the view and asks for OK/Cancel confirmation
 * unless API is set. On OK, or in API mode, it calls SetAllModelColor, which wraps the recursive
 * SetModelColor walk in one undo record. colorMap caches colors by SVL id during the walk and is
 * emptied afterwards.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using M3DCLI;
using SyriNex;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class FreeColorCommand: SAsyncCommand
    {
        SViewControl _sviewControl;
        /// <summary>
        /// When true, OnExecute skips the confirmation dialog and recolors at once.
        /// </summary>
        private Boolean bApi = false;
        /// <summary>
        /// Stays false unless the recoloring ran, for example when the dialog is cancelled.
        /// </summary>
        public Boolean Result { get; set; }

        public Boolean API
        {
            set { bApi = value ; }
            get { 
                return bApi;
            }
        }
      
        
        #region Construction

        public FreeColorCommand()
        {
            Result = false;
        }
        #endregion

        #region Overrid
        /// <summary>
        /// Maps an SVL id to the color drawn for it, so repeated ids in the recursive walk reuse
        /// one color.
        /// </summary>
        Dictionary<int, Color> colorMap = new Dictionary<int, Color>();
        Random random = new Random();
        override protected void OnAsyncExecute(string[] args)
        {        
         
        }
  
        public override void OnExecute()
        {
          _sviewControl = GetManager().GetSView();
          if (!bApi)
             {
              if (System.Windows.Forms.MessageBox.Show(ControlResource.FindString("ToFreeColor"), "SViewDesiger",  System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                        SetAllModelColor(); 
                    }
             }
            else
             {
                 SetAllModelColor(); 
             }
            // Reached after OK, Cancel or API mode alike, so the command closes in every case.
            Close();//关闭命令窗口

        }
        #endregion
        #region 方法
        private void SetAllModelColor()
        {
            // Opening the record before EditInstance lets the whole tree's color change be undone
            // as one step.
            _sviewControl.GetUnDoRecorder().BeginRecord("");

            SModel model = _sviewControl.GetTopModel();
            _sviewControl.GetUnDoRecorder().EditInstance(model);
            SetModelColor(model);
            Result = true;
            _sviewControl.GetUnDoRecorder().EndRecord(true);
            // Emptied after each run so the next run draws fresh colors instead of reusing this
            // run's.
            colorMap.Clear();
            _sviewControl.Selector.Clear();
            _sviewControl.Refresh();
        }
        private void SetModelColor(SModel models)
        {
            models.SetColor(GetModelRandomColor(models));
            // Leaves stop the recursion, since this node's own color is already set above.
            if (models.GetChildren() == null || models.GetChildren().Count == 0)
                return;
            foreach (SModel child in models.GetChildren())
            {
                SetModelColor(child);
            }
        }
        private Color GetModelRandomColor(SModel model)
        {
            Color modelColor = null;
            int svlId = model.GetSVLId();
            if (!colorMap.ContainsKey(model.GetSVLId()))
            {
                modelColor = GetRandomColor();
                colorMap.Add(model.GetSVLId(), modelColor);
            }
            else
            {
                modelColor = colorMap[model.GetSVLId()];

            }
            return modelColor;

        }
        public Color GetRandomColor()
        {
            // Next(256) yields 0 to 255, so each channel maps to 0..1 below; for example, 128
            // becomes about 0.502 and 255 becomes 1.0.
            int red = Math.Abs(random.Next(256));   //生成一个小于256的非负随机数
            int green = Math.Abs(random.Next(256));
            int blue = Math.Abs(random.Next(256));
            return new Color((float)red / 255, (float)green / 255, (float)blue / 255, 1);

        }
        #endregion 

    }
}
