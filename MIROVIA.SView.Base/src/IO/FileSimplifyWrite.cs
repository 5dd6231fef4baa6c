/*
 * Writes the current scene to an .svlx archive in a reduced form. The base SVLX file is written
 * first, then annotations and measurements, then viewport screenshots are packed into the archive.
 * Writer is the entry point; it acts only for version 0, and each later step runs only if the base
 * SVLX save succeeded.
 */
using M3DCLI;
using MIROVIA.SView.Base.GeometryModel;
using MIROVIA.SView.Base.Loader;
using MIROVIA.SView.Base.Native;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using MIROVIA.SView.SViewExtension.Selection;
using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.SViewExtension.Link;
using MIROVIA.SView.SViewExtension.Story;
using MIROVIA.SView.SViewExtension.HotSpot;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Ionic.Zip;
using System.IO;
using System;

namespace MIROVIA.SView.Base.IO
{
    public class FileSimplifyWrite
    {
        private string filePath;

        private SViewControl viewControl;

        /// <summary>
        /// A value of -1 marks an unset version, and Writer does nothing for it.
        /// </summary>
        private int version = -1;

        public FileSimplifyWrite(SViewControl viewControl, string filePath, int version)
        {
            this.filePath = filePath;

            this.version = version;

            this.viewControl = viewControl;
        }

        public void Writer()
        {
            // Nothing is written without a path, a version and a control, and any version other
            // than 0 is also ignored.
            if (filePath == null || version == -1 || viewControl == null)
            {
                return;
            }

            if (version == 0)
            {
                WriteSVLX();
            }

        }
        private void WriteSVLX()
        {
            // The extension is the text after the last dot; for example, C:\data\a.svlx gives
            // svlx, and a path with no dot yields the whole path. The comparison is
            // case-sensitive, so a.SVLX writes nothing.
            string extName = filePath.Substring(filePath.LastIndexOf('.') + 1,
                filePath.Length - filePath.LastIndexOf('.') - 1);

            if ("svlx" != extName)
            {
                return;
            }
            SVLXWriter svlxWriter = new SVLXWriter(viewControl);
            // If the base archive could not be written, annotations, measurements and images are
            // all skipped.
            bool saveToSvlxState = svlxWriter.SaveAs(filePath);
            if (!saveToSvlxState)
            {
                return;
            }

            if (viewControl.AnnotationManager != null)
            {
                SAnnotationWriter annotationWriter = new SAnnotationWriter(viewControl.AnnotationManager, filePath);
                annotationWriter.WriteAnnotationFile();
            }

            //Save measure
            if (viewControl.GetMeasureManager() != null)
            {
                MeasureWriter measureWriter = new MeasureWriter(viewControl.GetMeasureManager(), filePath);
                measureWriter.WriteMeasureFile();
            }

            SaveViewImagesToSVLXFile();
        }

        /// <summary>
        /// 保存视口截图到svlx文件
        /// </summary>
        private void SaveViewImagesToSVLXFile()
        {
            string extName = filePath.Substring(filePath.LastIndexOf('.') + 1,
                filePath.Length - filePath.LastIndexOf('.') - 1);

            if ("svlx" != extName)
            {
                return;
            }

            // Screenshots are looked for in the ViewImages folder under the control's temp path.
            // If that folder does not exist, the archive is never opened.
            String tempFolder = viewControl.GetSViewTempPath() + "\\" + "ViewImages";
            if (Directory.Exists(tempFolder) == false)
            {
                return;
            }

            using (ZipFile zip = new ZipFile(filePath, Encoding.UTF8))
            {
                // Each model view of the top model maps to a file named View_ followed by its ID
                // and .png; for example, a view with ID 3 looks for View_3.png. Views whose file
                // is missing are skipped.
                ArrayList modelViewList = viewControl?.GetTopModel()?.GetModelViewList();
                if ((modelViewList != null) && (modelViewList.Count > 0))
                {
                    SModelView[] modelViewArray = (SModelView[])modelViewList.ToArray(typeof(SModelView));
                    foreach (SModelView curModelView in modelViewArray)
                    {
                        string sourceFullFileName = $"{tempFolder}" + "\\" + $"View_{curModelView.GetID().ToString()}.png";
                        if (File.Exists(sourceFullFileName))
                        {
                            // UpdateFile adds the image under ViewImages, or replaces an entry
                            // that is already there.
                            zip.UpdateFile(sourceFullFileName, "./ViewImages");
                        }
                    }
                }

                // Save is called even when no image was added.
                zip.Save();
            }
        }

        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> zipEntries = zipFile.Entries;
            List<ZipEntry> allDeleteEntries = new List<ZipEntry>();
            foreach (ZipEntry item in zipEntries)
            {
                string currentExt = item.FileName.Substring(
                        item.FileName.LastIndexOf('.') + 1, item.FileName.Length - item.FileName.LastIndexOf('.') - 1);

                if (currentExt == fileExt)
                {
                    allDeleteEntries.Add(item);
                }
            }
            foreach (ZipEntry entry in allDeleteEntries)
            {
                zipFile.RemoveEntry(entry);
            }
        }
    }
}
