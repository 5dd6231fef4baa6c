/*
 * Records a color change for the selected models in the current animation once the user picks a
 * color in a Windows Forms color dialog. An undo record is opened before the loop; each model is
 * added to it, and the path, name and current color of each recordable model are collected, while
 * models the animation API rejects are named in one warning. The new color goes to RecColor as an
 * RGB point scaled to 0–1, after the current behavior action is added to the undo record, and the
 * record is then ended and the command closed. An empty selection or a cancelled dialog closes the
 * command before any undo record is opened.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MIROVIA.SView.Base;
using System.Windows;
using System.Security.Cryptography;
using System.Windows.Forms;


using SyriNex;

using MessageBox = System.Windows.MessageBox;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls.Primitives;
using M3DCLI;
using AnimationDesignerCLI;
using System.Windows.Ink;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SRecordColorCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;

        public delegate void EditProcessHandle(String title);
        private event EditProcessHandle EditProcessDelegate;

        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Assignment replaces any handler added earlier instead of adding to it.
            this.EditProcessDelegate = eventHandler;
        }

        public void ShowWarn(String value)
        {
            EditProcessDelegate?.Invoke(value);
        }
		
		protected override void OnAsyncExecute(String[] args)
		{
			
		}

		public override void OnExecute()
		{
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
            {
                return;
            }

            ShowWarn("");
            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            int count = shapes.Count;
            if (count <= 0)
            {
                // Close runs before the hint is shown, so the message box appears after the
                // command has ended.
                this.Close();
                System.Windows.Forms.MessageBox.Show(ControlResource.FindString("SelectObjectHint"));
                return;
            }

            CLIAniPoint point = new CLIAniPoint();
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Each channel is divided by 255 to turn the dialog's 0–255 value into 0–1; e.g.
                // R=128 gives about 0.502.
                point.X = ((float)colorDialog.Color.R) / 255;
                point.Y = ((float)colorDialog.Color.G) / 255;
                point.Z = ((float)colorDialog.Color.B) / 255;
            }
            else
            {
                this.Close();
                return;
            }

            ArrayList notCanReordList = new ArrayList();
            // The undo title uses the first selected shape's name, even when that shape is not a
            // model.
            _sviewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_Color") + "-" + shapes[0].GetName());
            ArrayList paths = new ArrayList();
            ArrayList names = new ArrayList();
            ArrayList colors = new ArrayList();

            SModel topModel = _sviewControl.GetTopModel();
            for (int i = 0; i < count; i++)
            {
                if (!(shapes[i] is SModel))
                    continue;

                SModel model = (SModel)shapes[i];
                if (model == null)
                    continue;

                SMaterial material = _sviewControl.ResourceManager.GetMaterial(model);
                if (material != null && _sviewControl.ResourceManager.IsMaterialUsed(topModel, material, model))
                {
                    SMaterial newMaterial = _sviewControl.ResourceManager.CopyMaterial(material);
                    model.SetMaterial(newMaterial);
                }

                // The model joins the undo record before its path is checked, so a model rejected
                // just below is still part of the record.
                _sviewControl.GetUnDoRecorder().EditInstance(model);

                string path = model.GetPath();
                string subPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(path, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS); 

                // Models that cannot be recorded into the current animation are named in the
                // warning and left out of paths, names and colors.
                if (!_sviewControl.AnimationAPI.IsInsCanRecToCurAni(subPath))
                {
                    notCanReordList.Add(model.GetName());
                    continue;
                }
                paths.Add(subPath);
                string name = model.GetName();
                names.Add(name);
                // The model's present color is collected next to the new one, so colors stays
                // index-aligned with paths.
                SyriNex.Color color = model.GetColor();
                CLIAniPoint pos = new CLIAniPoint();
                pos.X = color.m_r;
                pos.Y = color.m_g;
                pos.Z = color.m_b;
                colors.Add(pos);
            }

            if (notCanReordList.Count > 0)
            {
                string warn = ControlResource.FindString("CannotRecordToChildAnimation");
                string modelNames = "";
                // Joins the names with commas, e.g. A and B give "A,B", and the resource text is
                // then appended straight after them.
                for (int i = 0; i < notCanReordList.Count; i++)
                {
                    if (modelNames == "")
                        modelNames = notCanReordList[i] as string;
                    else
                        modelNames = modelNames + "," + notCanReordList[i];
                }

                warn = modelNames + warn;
                if (warn != "")
                {
                    ShowWarn(warn);
                }
            }

            // When every model was rejected or skipped, the open undo record is ended and nothing
            // is recorded.
            if (paths.Count <= 0)
            {
                _sviewControl.GetUnDoRecorder().EndRecord(true);
                this.Close();
                return;
            }

            // The behavior action is added to the undo record only when the current one is a
            // CLISBehaviorAction.
            CLISBehaviorAction action = _sviewControl.AnimationAPI.GetCurBehaviorAction() as CLISBehaviorAction;
            if (action != null)
            {
                _sviewControl.GetUnDoRecorder().EditBehaviorAction(action);
            }
            _sviewControl.AnimationAPI.RecColor(paths, names, colors, point);
            _sviewControl.GetUnDoRecorder().EndRecord(true);
            this.Close();
        }
    }
}
