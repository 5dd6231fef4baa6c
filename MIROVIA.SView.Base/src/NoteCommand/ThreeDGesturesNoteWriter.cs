/*
 * Writes 3D gesture notes to JSON and, on request, into the model's zip package.
 * WriteThreeDGestureNoteFile serializes every gesture note held by the measure manager through
 * GetNotesJSONString and ThreeDGestureToJson, and writes the text to a ".note" file next to the
 * model. When asked, AddThreeDGestureNoteToSVLX then replaces the package's ".annotation" entries
 * with that file and deletes it after a successful save. gesturesNoteFile carries the path from
 * the write step to the package step, so those two must run in that order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MIROVIA.SView.Base.NoteCommand;
using M3DCLI;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SyriNex;
using System.Text;

namespace MIROVIA.SView.Base.NoteCommand {
    public class ThreeDGesturesNoteWriter {
        private SViewControl sviewControl;
        private string fileName;
        private string gesturesNoteFile;
        private string gesturesNoteFileName;

        public ThreeDGesturesNoteWriter(SViewControl sviewControl) {
            this.sviewControl = sviewControl;
        }
        /// <summary>
        /// Measures that are not gesture notes are skipped; an empty or gesture-free list still
        /// yields an object with an empty "measures" array.
        /// </summary>
        public String GetNotesJSONString(List<SMeasure> notelist) {
            SThreeDGestureNote gestureNote;
            JObject jsonObject = new JObject();
            JObject noteJObject;
            JArray measuresJArray = new JArray();

            foreach (SMeasure item in notelist) {
                gestureNote = item as SThreeDGestureNote;
                if (gestureNote == null) {
                    continue;
                }
                noteJObject = ThreeDGestureToJson(gestureNote);
                measuresJArray.Add(noteJObject);
            }
            jsonObject.Add("measures", measuresJArray);
            return jsonObject.ToString();
        }

        public JObject ThreeDGestureToJson(SThreeDGestureNote sThreeNote) {
            JArray linesJArray;
            Color color;
            int width;
            String points;

            /// measures
            JObject jsonObject = new JObject();

            /// 添加以下属性
            jsonObject.Add("id", new JValue(sThreeNote.GetID()));
            // Gesture notes are always tagged with type 153.
            jsonObject.Add("type", new JValue(153L));
            bool isShowPoint = this.sviewControl.GetParameters().IsShowSpacePoint;
            jsonObject.Add("showSpacePoint", new JValue(isShowPoint));

            /// lines
            linesJArray = new JArray();
            // The point, color and width lists are read in parallel by stroke index, so the color
            // and width lists need at least as many entries as the point list.
            for (int i = 0; i < sThreeNote.GetPointArry().Count; i++) {
                JObject lineJObject = new JObject();
                /// 笔刷颜色
                color = sThreeNote.GetNoteColor()[i] as Color;
                // A stroke whose color entry is not a Color is written without a "color" key.
                if (color != null) {
                    JArray colorJArray = new JArray();
                    colorJArray.Add(color.m_r);
                    colorJArray.Add(color.m_g);
                    colorJArray.Add(color.m_b);
                    colorJArray.Add(color.m_a);
                    lineJObject.Add("color", colorJArray);
                }
                /// 笔的宽度
                width = (int)sThreeNote.GetNoteWidth()[i];
                lineJObject.Add("width", width);

                // Each stroke's points are stored as the text of that entry, not as a JSON array.
                points = sThreeNote.GetPointArry()[i].ToString();
                lineJObject.Add("points", points);
                linesJArray.Add(lineJObject);
            }
            jsonObject.Add("lines", linesJArray);

            /// attributes
            JObject attributesJObject = new JObject();
            // createTime is written empty, and the author comes from the ComputerName environment
            // variable.
            attributesJObject.Add("createTime", "");
            attributesJObject.Add("guid", sThreeNote.GetGUID());
            attributesJObject.Add("author", Environment.GetEnvironmentVariable("ComputerName"));
            jsonObject.Add("attributes", attributesJObject);

            return jsonObject;
        }

        /// <summary>
        /// Returns 0 when only the side file is written, otherwise the result of adding it to the
        /// package.
        /// </summary>
        public int WriteThreeDGestureNoteFile(bool isSaveSvlx) {
            int ret = 0;
            // For "D:\models\pump.svlx" this gives "D:\models\pump.note", and the file name below
            // becomes "pump.note".
            gesturesNoteFile = sviewControl.ReadFilePath.Substring(0, sviewControl.ReadFilePath.LastIndexOf('.')) + ".note";

            //去掉文件路径，只香菇文件名
            int pos = (gesturesNoteFile).LastIndexOf('\\');
            gesturesNoteFileName = gesturesNoteFile.Substring(pos + 1, gesturesNoteFile.Length - pos - 1);
           
            string noteJSONString = GetNotesJSONString(sviewControl.GetMeasureManager().GetMeasures());
            // Overwrites any existing file of that name.
            File.WriteAllText(gesturesNoteFile, noteJSONString);
            if (isSaveSvlx) {
                ret = AddThreeDGestureNoteToSVLX();
            }
            return ret;
        }

        /// <summary>
        /// Returns -1 when opening, updating or saving the package throws. The side file is then
        /// left on disk; it is deleted only after success.
        /// </summary>
        private int AddThreeDGestureNoteToSVLX() {
            int ret = 0;
            try {
                using (ZipFile zipFile = new ZipFile(sviewControl.ReadFilePath, System.Text.Encoding.UTF8)) {
                    if (File.Exists(gesturesNoteFile)) {
                        // Entries ending in ".annotation" are removed before the note file is
                        // added under the archive path "./"; nothing changes if the side file is
                        // missing.
                        RemoveFile(zipFile, "annotation");
                        zipFile.UpdateFile(gesturesNoteFile, "./");
                        zipFile.Save();
                    }
                }
            } catch (Exception) {
                ret = -1;
            }
            if (ret == 0) {
                File.Delete(gesturesNoteFile);
            }
            return ret;
        }


        /// <summary>
        /// Entries are collected first and removed afterwards, so the entry collection is not
        /// altered while it is enumerated. An entry named "scene.annotation" yields "annotation"; a
        /// name with no dot is compared whole.
        /// </summary>
        private void RemoveFile(ZipFile zipFile, string fileExt) {
            ICollection<ZipEntry> entries = zipFile.Entries;
            List<ZipEntry> entriesList = new List<ZipEntry>();
            foreach (ZipEntry item in entries) {
                if (item.FileName.Substring(item.FileName.LastIndexOf('.') + 1, item.FileName.Length - item.FileName.LastIndexOf('.') - 1) == fileExt) {
                    entriesList.Add(item);
                }
            }
            foreach (ZipEntry item in entriesList) {
                zipFile.RemoveEntry(item);
            }
        }
    }
}
