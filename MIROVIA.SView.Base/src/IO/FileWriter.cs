/*
 * Saves the full scene to an .svlx archive. The base SVLX file is written first, and then each
 * available manager writes its data against the same destination path. The scene file is written
 * last. If the base save fails, every later step is skipped. Separate public methods save a child
 * model along with its animation, and replace the document option file inside an existing archive.
 */
using M3DCLI;
using MIROVIA.SView.Base.GeometryModel;
using MIROVIA.SView.Base.Loader;
using MIROVIA.SView.Base.Native;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using MIROVIA.SView.SViewExtension.Selection;
using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.SViewExtension.Pivot;
using MIROVIA.SView.SViewExtension.Link;
using MIROVIA.SView.SViewExtension.Story;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Ionic.Zip;
using System.IO;
using System;
using MIROVIA.SView.SViewExtension.HotSpot;

namespace MIROVIA.SView.Base.IO
{
    public class FileWriter
    {
        private string filePath;

        /// <summary>
        /// These are type codes for the version argument; Writer writes only when the version
        /// equals svlxType.
        /// </summary>
        private const int svlxType = 0;

        private const int svlType = 1;

        private const int stlType = 2;

        private SViewControl viewControl;

        private int version = -1;

        public FileWriter(SViewControl viewControl, string filePath, int version)
        {
            this.filePath = filePath;

            this.version = version;

            this.viewControl = viewControl;
        }

        /// <summary>
        /// This constructor uses an empty path. Writer therefore reaches WriteSVLX, but the
        /// extension of an empty string is empty, so nothing is written. WriteChildSVLX does not
        /// use the path.
        /// </summary>
        public FileWriter(SViewControl viewControl)
        {
            this.filePath = "";

            this.version = svlxType;

            this.viewControl = viewControl;
        }

        public void Writer()
        {
            if (filePath == null || version == -1 || viewControl == null)
            {
                return;
            }

            if (version == svlxType)
            {
                WriteSVLX();
            }

        }

        private void WriteSVLX()
        {

            // The text after the last dot is taken and lowercased, so a.SVLX is accepted; for
            // example, D:\out\plant.svlx yields svlx.
            string extName = filePath.Substring(filePath.LastIndexOf('.') + 1,
                filePath.Length - filePath.LastIndexOf('.') - 1);


            if ("svlx" != extName.ToLower())
            {
                return;
            }
            SVLXWriter svlxWriter = new SVLXWriter(viewControl);

            // All later writers depend on the base archive, so a failed save leaves the method
            // before any of them run.
            bool saveToSvlxState = svlxWriter.SaveAs(filePath);

            if (!saveToSvlxState)
            {
                return;
            }



            if (viewControl.SHotSpotManager != null)
            {
                // The hotspot writer receives both the destination and the path of the file that
                // was originally read.
                SHotspotWriter hotspotWriter = new SHotspotWriter(viewControl.SHotSpotManager, filePath,viewControl.ReadFilePath);
                hotspotWriter.WriteHotspotFile();
            }
            if (viewControl.LightManager != null)
            {
                SLightWriter lightWriter = new SLightWriter(viewControl.LightManager, filePath);
                lightWriter.WriteLightFile();
            }

            if (viewControl.AnnotationManager != null)
            {
                SAnnotationWriter annotationWriter = new SAnnotationWriter(viewControl.AnnotationManager, filePath);
                annotationWriter.WriteAnnotationFile();
            }


            if (viewControl.GetAnimationManager() != null)
            {
                viewControl.GetAnimationManager().WriteAnimation(filePath);
            }

            if (viewControl.ScreenUILayerManager != null)
            {
                SImageWriter imageWriter = new SImageWriter(viewControl.ScreenUILayerManager, filePath);
                imageWriter.WriteImageFile();
            }


            // User-defined attributes are written on every successful save, with no manager check.
            SUserDefinedAttributeWriter propertyWriter = new SUserDefinedAttributeWriter(filePath);
            propertyWriter.WriteFile();


            //Save measure
            if (viewControl.GetMeasureManager() != null)
            {
                MeasureWriter measureWriter = new MeasureWriter(viewControl.GetMeasureManager(), filePath);
                measureWriter.WriteMeasureFile();
            }


            if (viewControl.SectionManager != null)
            {
                SectionWriter sectionWriter = new SectionWriter(viewControl.SectionManager, filePath);
                sectionWriter.WriteSectionFile();
            }

            SaveViewImagesToSVLXFile();

            //添加选择集数据文件
            if (viewControl.SelectionManager != null)
            {
                SSelectionWriter selectionWriter = new SSelectionWriter(filePath, viewControl.SelectionManager);
                selectionWriter.WriteFile();
            }
            //添加编组集数据文件
            if (viewControl.GroupManager != null)
            {
                SGroupWriter groupWriter = new SGroupWriter(filePath, viewControl.GroupManager);
                groupWriter.WriteFile();
            }
            //添加枢轴数据文件
            if (viewControl.PivotManager != null)
            {
                SPivotWriter pivotWriter = new SPivotWriter(filePath, viewControl.PivotManager);
                pivotWriter.WriteFile();
            }
            //Write story data
            if (viewControl.StoryManager != null)
            {
                viewControl.StoryManager.WriteFile(filePath);
            }
            //Write link data
            if (viewControl.LinkManager != null)
            {
                viewControl.LinkManager.WriteFile(filePath);
            }
            //save GeometryModelManager
            if (viewControl.GetGeometryModelManager() != null)
            {
                GeometryWriter modelWriter = new GeometryWriter(viewControl, filePath);
                modelWriter.WriteFile();
            }

            // The scene file is written last, and, like the attribute file, without a null check.
            SSceneWriter modelWriterSvld = new SSceneWriter(viewControl, filePath);
            modelWriterSvld.WriteSceneFile();
        }


        public void WriteChildSVLX(SModel model, string strSVLXFile)
        {
            if (viewControl == null)
            {
                return;
            }
            // The model is always saved. Child animation, keyed by the model's path, is written
            // only when the model has at least one child.
            viewControl.ModelManager.SaveTo(model, strSVLXFile);

            if (model.GetChildren() != null && model.GetChildren().Count >= 1)
            {
                viewControl.GetAnimationManager().WriteChildAnimation(model.GetPath(), strSVLXFile);

            }
        }

        /// <summary>
        /// Replaces the option file inside the archive with DocumentOption.cfg from the designer
        /// temp folder. If the folder is missing, nothing is opened. If only the file is missing,
        /// the archive is opened and saved with no entry changes.
        /// </summary>
        public void SaveDocumentOption()
        {
            string extName = filePath.Substring(filePath.LastIndexOf('.') + 1,
                filePath.Length - filePath.LastIndexOf('.') - 1);

            if ("svlx" != extName.ToLower())
            {
                return;
            }

            String tempFolder = viewControl.GetSViewDesignerTempPath();
            if (Directory.Exists(tempFolder) == false)
            {
                return;
            }

            String srcCfgFilePath = tempFolder + "\\" + "DocumentOption.cfg";

            using (ZipFile zip = new ZipFile(filePath, Encoding.UTF8))
            {
                if (File.Exists(srcCfgFilePath))
                {
                    // Every entry whose extension is exactly cfg is removed first, so the added
                    // option file does not duplicate an existing entry.
                    RemoveFile(zip, "cfg");

                    zip.AddFile(srcCfgFilePath, "./");
                }
                zip.Save();
            }
        }

        /// <summary>
        /// 保存视口截图到svlx文件
        /// </summary>
        private void SaveViewImagesToSVLXFile()
        {
            string extName = filePath.Substring(filePath.LastIndexOf('.') + 1,
                filePath.Length - filePath.LastIndexOf('.') - 1);

            if ("svlx" != extName.ToLower())
            {
                return;
            }

            // Images come from the designer temp path here, not the plain temp path used by
            // FileSimplifyWrite. Existing ViewImages entries are left as they are.
            String tempFolder = viewControl.GetSViewDesignerTempPath() + "\\" + "ViewImages";
            if (Directory.Exists(tempFolder) == false)
            {
                return;
            }

            using (ZipFile zip = new ZipFile(filePath, Encoding.UTF8))
            {
                ArrayList modelViewList = viewControl?.GetTopModel()?.GetModelViewList();
                if ((modelViewList != null) && (modelViewList.Count > 0))
                {
                    SModelView[] modelViewArray = (SModelView[])modelViewList.ToArray(typeof(SModelView));
                    foreach (SModelView curModelView in modelViewArray)
                    {
                        string pngImageFileName = $"View_{curModelView.GetID().ToString()}.png";
                        string sourceFullFileName = tempFolder + "\\" + pngImageFileName;

                        // For example, view ID 3 looks for View_3.png. It is skipped if the file
                        // is absent or if ./ViewImages/View_3.png is already in the archive.
                        if (File.Exists(sourceFullFileName) && !zip.ContainsEntry($"./ViewImages/{pngImageFileName}"))
                        {
                            zip.AddFile(sourceFullFileName, "./ViewImages");
                        }
                    }
                }

                zip.Save();
            }
        }

        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            // Matching entries are collected first and removed afterwards, so the Entries
            // collection is not modified while it is being enumerated. The extension match is
            // case-sensitive, and an entry with no dot is compared by its whole name.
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
