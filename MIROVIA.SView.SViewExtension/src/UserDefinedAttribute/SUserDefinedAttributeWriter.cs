/*
 * Saves the shared attribute manager's data as JSON into the archive named by the path. WriteFile
 * builds a root holding a version and an "Instances" array and writes it to an .attribute file
 * next to the archive. AddFileToSVLX then puts that file in place of any .attribute entries
 * already in the archive and deletes it from disk.
 */
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.IO;
using UnDoCLI;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.UserDefinedAttribute
{
    public class SUserDefinedAttributeWriter
    {
        private SUserDefinedAttributeManager _attributeManager = null;
        private string svlxFileName;
        private string attributeFile;
        private string attributeFileName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName"></param>
        public SUserDefinedAttributeWriter(string fileName)
        {
            svlxFileName = fileName;
            _attributeManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
        }

        //write version 2 file
        public Int32 WriteFile()
        {
            Int32 iCode = 0;
            // Builds a sibling path, so "C:\m\part.svl" gives "C:\m\part.attribute"; that file is
            // created here and removed later.
            attributeFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".attribute";
            attributeFileName = attributeFile.Substring(attributeFile.LastIndexOf('\\') + 1, attributeFile.Length - attributeFile.LastIndexOf('\\') - 1);
            ///根元素
            JObject jsonRoot = new JObject();
            jsonRoot.Add("version", new JValue("2.0.0"));
            JArray instancesAttributesArray = new JArray();
            foreach (KeyValuePair<Int32, Dictionary<string, SUserDefinedAttribute>> dic in _attributeManager.GetInstancesAttributes())
            {
                //Instance
                JObject instanceObject = new JObject();
                // Each instance becomes {"id": 12, "Color": "red", ...}, the shape
                // SUserDefinedAttributeReader.InitAttribute reads back.
                instanceObject.Add("id", new JValue(dic.Key));
                foreach (KeyValuePair<string, SUserDefinedAttribute> instance_attribute in dic.Value)
                {
                    instanceObject.Add(instance_attribute.Key, instance_attribute.Value.attributeValue);
                }
                instancesAttributesArray.Add(instanceObject);
            }

            jsonRoot.Add("Instances", instancesAttributesArray);
            string strTotal = jsonRoot.ToString();

            File.WriteAllText(attributeFile, strTotal);

            // The return value is the one from AddFileToSVLX: 0 on success, or -1 if updating the
            // archive failed.
            iCode = AddFileToSVLX();

            return iCode;
        }

        private Int32 AddFileToSVLX()
        {
            Int32 iCode = 0;
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    if (File.Exists(attributeFile))
                    {
                        //remove exited attribute file
                        RemoveFile(zipFile, "attribute");
                        // Because all old .attribute entries are removed first, the archive holds
                        // a single one after Save.
                        zipFile.AddFile(attributeFile, "./");
                        zipFile.Save();
                    }
                }
            }
            catch (System.Exception swwE)
            {
                // Returning here skips File.Delete, so the temporary .attribute file stays on disk
                // after a failure.
                return -1;
            }
            File.Delete(attributeFile);

            return iCode;
        }

        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> theEntries = zipFile.Entries;
            // Matches are collected first and removed afterwards, so the archive's entry
            // collection is not changed while it is being enumerated.
            List<ZipEntry> findedEntry = new List<ZipEntry>();
            foreach (ZipEntry aEntry in theEntries)
            {
                // The extension is the text after the last dot; a name with no dot is compared
                // whole.
                string strFileExt = aEntry.FileName.Substring(aEntry.FileName.LastIndexOf('.') + 1, aEntry.FileName.Length - aEntry.FileName.LastIndexOf('.') - 1);
                if (strFileExt == fileExt)
                {
                    findedEntry.Add(aEntry);
                }
            }

            foreach (ZipEntry entry in findedEntry)
            {
                zipFile.RemoveEntry(entry);
            }
        }
    }
}
