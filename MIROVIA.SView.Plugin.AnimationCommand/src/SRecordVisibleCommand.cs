/*
 * Records a fade-in or fade-out of the selected shapes in the current animation; FadeType 2 means
 * fade out and any other value means fade in. Models, annotations and measures become animation
 * paths. A model is first added to an undo record, then converted to an instance path and checked
 * for being recordable, while annotations and measures use "PMI:" plus their creation id. Rejected
 * models are named in one warning. If no path remains, the undo record is closed without
 * recording; otherwise the behavior action is added and RecVisibleFade records the target
 * visibility for all paths at once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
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
	class SRecordVisibleCommand : SAsyncCommand
	{
        /// <summary>
        /// 2 selects fade-out; 0, 1 and every other value fade in.
        /// </summary>
        private int _fadeType;
        private SViewControl _sviewControl = null;

        public int FadeType
        {
            get { return _fadeType; }
            set { _fadeType = value; }
        }

        public delegate void EditProcessHandle(String title);
        private event EditProcessHandle EditProcessDelegate;

        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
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
            ShowWarn("");
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
            {
                return;
            }
            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            int count = shapes.Count;
            if (count <= 0)
            {
                // An empty selection closes the command before any undo record is opened or
                // warning shown.
                this.Close();
                return;
            }

            string Title = ControlResource.FindString("Undo_FadeIn");
            if (_fadeType == 2) Title = ControlResource.FindString("Undo_FadeOut");
            _sviewControl.GetUnDoRecorder().BeginRecord(Title + "-" + shapes[0].GetName());
            ArrayList notCanReordList = new ArrayList();
            ArrayList paths = new ArrayList();
            ArrayList names = new ArrayList();

            SModel topModel = _sviewControl.GetTopModel();
            for (int i = 0; i < count; i++)
            {
                if (shapes[i] == null)
                    continue;

                string path = "";
                string subPath = "";
                string name = "";

                if (shapes[i] is SModel)
                {
                    SModel model = (SModel)shapes[i];
                    // A material shared elsewhere under the top model is replaced by a copy, so
                    // this model no longer shares it.
                    SMaterial material = _sviewControl.ResourceManager.GetMaterial(model);
                    if (material != null && _sviewControl.ResourceManager.IsMaterialUsed(topModel, material, model))
                    {
                        SMaterial newMaterial = _sviewControl.ResourceManager.CopyMaterial(material);
                        model.SetMaterial(newMaterial);
                    }

                    // Only models are added to the undo record; annotations and measures are not.
                    _sviewControl.GetUnDoRecorder().EditInstance(model);

                    path = model.GetPath();
                    subPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(path, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS); 
                    name = model.GetName();
                    // Rejected models are named in the warning and do not reach paths or names.
                    if (!_sviewControl.AnimationAPI.IsInsCanRecToCurAni(subPath))
                    {
                        notCanReordList.Add(model.GetName());
                        continue;
                    }
                }
                else if (shapes[i] is SAnnotation)
                {
					SAnnotation anno = (SAnnotation)shapes[i];
					// Annotations use the "PMI:" prefix with their creation id, and their text
					// serves as the name.
					subPath = "PMI:" + anno.GetCreateID();
					name = anno.GetText();
                }
                else if (shapes[i] is SMeasure)
                {
                    SMeasure measure = (SMeasure)shapes[i];
                    subPath = "PMI:" + measure.GetCreateID();
                    name = measure.GetName();
                }

                paths.Add(subPath);
                names.Add(name);

            }

            if (notCanReordList.Count > 0)
            {
                string warn = ControlResource.FindString("CannotRecordToChildAnimation");
                string modelNames = "";
                // Joins the names with commas, e.g. A and B give "A,B", and the resource text
                // follows directly.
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

            // When every model was rejected, the open undo record is ended and nothing is
            // recorded.
            if (paths.Count <= 0)
            {
                _sviewControl.GetUnDoRecorder().EndRecord(true);
                this.Close();
                return;
            }

            // The target visibility is true for fade-in and false for fade-out, applied to every
            // collected path.
            bool visible = true;
            if (_fadeType == 2) visible = false;

            CLISBehaviorAction action = _sviewControl.AnimationAPI.GetCurBehaviorAction() as CLISBehaviorAction;
            if (action != null)
            {
                _sviewControl.GetUnDoRecorder().EditBehaviorAction(action);
            }
            // All paths and names go in one call, so the fade is recorded as a single step for the
            // whole selection.
            _sviewControl.AnimationAPI.RecVisibleFade(paths, names, visible, true);
            _sviewControl.GetUnDoRecorder().EndRecord(true);
            this.Close();
        }
    }
}
