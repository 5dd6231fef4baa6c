/*
 * Builds annotations in the 3D view from a JSON text and reports their IDs. A caller sets NoteJson
 * and runs OnExecute, which fetches the view, creates each entry of the "annotations" array in
 * order and then closes the command. Afterwards Result holds the created IDs joined by semicolons.
 * Each entry becomes an SAnnotation that is committed with ModifyObject, added to the view's
 * annotation manager, recorded as one undo step and, for types 0 to 2, posted to the TeamworkPage
 * pane.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using UnDoCLI;
using System.Windows.Controls;
using MIROVIA.SView.Base.Utils;
using SyriNex;

namespace MIROVIA.SView.Plugin.SignCommand
{
    public class API_NoteFromJsonCommand : SAsyncCommand
    {
        /// <summary>
        /// Set in OnExecute; CreateNote(JObject) takes the viewer, annotation manager and undo
        /// recorder from it.
        /// </summary>
        private SViewControl _viewControl;
        private string noteJson = "";
        /// <summary>
        /// Collects "ID;" for each created annotation and stays empty when nothing is created.
        /// </summary>
        private string strRet = "";
        public string NoteJson { set { noteJson = value; } }

        public string Result 
        { 
            get
            {
                return strRet;
            }
        }

        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            _viewControl = GetManager().GetSView();

            // Must come after the assignment above, because each annotation is bound to this
            // view's viewer.
            CreateNote();

            Close();
        }

        private void CreateNote()
        {
            try
            {

                //创建批注

                JObject note = JObject.Parse(noteJson);
                if (note == null)
                {
                    return;
                }
                // A missing "annotations" key leaves Result empty; a value that is not an array
                // makes the cast throw, and the catch below absorbs that.
                JArray annotations = (JArray)note["annotations"];
                if (annotations == null)
                {
                    return;
                }
                foreach (JToken token in annotations)
                {
                    // Each element is expected to be an object; any exception from a malformed
                    // entry ends the loop, and annotations already created stay in place.
                    JObject noteObject = (JObject)token;
                    CreateNote(noteObject);
                }
                //去掉结尾的分号
                if (strRet != "" && strRet.LastIndexOf(';') == strRet.Length - 1)
                {
                    // With IDs 5 and 9 the text is "5;9;" and becomes "5;9"; if an exception ended
                    // the loop, this trim does not run.
                    strRet = strRet.Substring(0, strRet.Length - 1);
                }
            }
            catch (Exception ex)
            { 

            }
        }

        /// <summary>
        /// Reads one JSON entry into a new annotation. The keys text, leaderLine, envelope, stub,
        /// fixed, frameColor, fillColor, annotationPos and centerPos are read unconditionally, so a
        /// missing one throws out to the caller's catch.
        /// </summary>
        private void CreateNote(JObject noteObj)
        {
            SAnnotation annotation = new SAnnotation();
            annotation.CreateObject();
            annotation.SetView(_viewControl?.GetNViewer());

            // Without "type" the base type is used; otherwise the value's text must parse as an
            // integer.
            if(noteObj["type"] == null)
            {
                annotation.SetAnnotationType(SAnnotation.ANNOTATION_TYPE_BASE);
            }
            else
            {
                annotation.SetAnnotationType(System.Convert.ToInt32(noteObj["type"].ToString()));
            }
            annotation.SetText(noteObj["text"].ToString());
            // A JSON true prints as "True", which Convert.ToBoolean accepts.
            annotation.SetHaveLenderLine (System.Convert.ToBoolean(noteObj["leaderLine"].ToString()));
            annotation.SetHaveEnvelope (System.Convert.ToBoolean(noteObj["envelope"].ToString()));
            annotation.SetHaveStub (System.Convert.ToBoolean(noteObj["stub"].ToString()));
            annotation.SetFixed (System.Convert.ToBoolean(noteObj["fixed"].ToString()));

            Color UIFrameColor = new Color();
            // Colors are four-element arrays in r, g, b, a order; the positions below are
            // three-element x, y, z arrays.
            UIFrameColor.m_r = System.Convert.ToSingle(noteObj["frameColor"][0].ToString());
            UIFrameColor.m_g = System.Convert.ToSingle(noteObj["frameColor"][1].ToString());
            UIFrameColor.m_b = System.Convert.ToSingle(noteObj["frameColor"][2].ToString());
            UIFrameColor.m_a = System.Convert.ToSingle(noteObj["frameColor"][3].ToString());
            annotation.SetFrameColor (UIFrameColor);

            Color UIFillColor = new Color();
            UIFillColor.m_r = System.Convert.ToSingle(noteObj["fillColor"][0].ToString());
            UIFillColor.m_g = System.Convert.ToSingle(noteObj["fillColor"][1].ToString());
            UIFillColor.m_b = System.Convert.ToSingle(noteObj["fillColor"][2].ToString());
            UIFillColor.m_a = System.Convert.ToSingle(noteObj["fillColor"][3].ToString());
            annotation.SetFillColor (UIFillColor);

            Vector3 UIAnnotationPos = new Vector3();
            UIAnnotationPos.m_x  = System.Convert.ToSingle(noteObj["annotationPos"][0].ToString());
            UIAnnotationPos.m_y  = System.Convert.ToSingle(noteObj["annotationPos"][1].ToString());
            UIAnnotationPos.m_z  = System.Convert.ToSingle(noteObj["annotationPos"][2].ToString());
            annotation.SetAnnotationPos (UIAnnotationPos);


            Vector3 UICenterPos = new Vector3();
            UICenterPos.m_x = System.Convert.ToSingle(noteObj["centerPos"][0].ToString());
            UICenterPos.m_y = System.Convert.ToSingle(noteObj["centerPos"][1].ToString());
            UICenterPos.m_z = System.Convert.ToSingle(noteObj["centerPos"][2].ToString());
            annotation.SetCenterPos(UICenterPos);


            // Reads the fixed flag back from the annotation, so the two-value "broadPos" array is
            // required only for fixed annotations.
            if (annotation.GetFixed())
            {
                Vector2 UIBroadPos = new Vector2();
                UIBroadPos.m_x = System.Convert.ToSingle(noteObj["broadPos"][0].ToString());
                UIBroadPos.m_y = System.Convert.ToSingle(noteObj["broadPos"][1].ToString());
                annotation.SetBroadPos(UIBroadPos);
            }

            // If the engine rejects the annotation, it is not added, recorded for undo or counted
            // in Result.
            if (!annotation.ModifyObject())
            {
                return;
            }
            _viewControl.AnnotationManager.Add(annotation);

            //Undo记录
            CLIUnDoRecorder unDoRecorder = _viewControl?.GetUnDoRecorder();
            // The undo entry is named with the localized create-annotation label, a dash and the
            // note text.
            unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_CreateAnnotation") + "-" + annotation.GetText());
            unDoRecorder.CreateAnnotation(annotation);
            unDoRecorder.EndRecord(true);


            // Types 0, 1 and 2 choose the pane caption; any other type is still created and
            // reported but not shown in the pane.
            if (annotation.GetAnnotationType() == 0)
            {
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Annotation"), "", annotation, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
            }
            else if (annotation.GetAnnotationType() == 1)
            {
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Component"), "", annotation, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
            }
            else if (annotation.GetAnnotationType() == 2)
            {
                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Number"), "", annotation, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
            }

            strRet += annotation.GetCreateID().ToString();
            strRet += ";";
        }
    }
}
