/*
 * Loads user-defined attributes from JSON into the shared attribute manager, either from an
 * .attribute entry inside the archive (ReadFile) or from a standalone .attribute file (ReadFile2).
 * Both paths buffer the bytes in attributeStream and clear the manager first unless insert mode is
 * on. InitAttribute then turns each element of the "Instances" array into AddInstanceAttribute
 * calls. In insert mode the existing attributes stay, and incoming ids are shifted by the offset
 * from SIDCreator.GetSVLIDOffset.
 */
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using UnDoCLI;
using Ionic.Zip;

namespace MIROVIA.SView.SViewExtension.UserDefinedAttribute
{
    public class SUserDefinedAttributeReader
    {
        private SUserDefinedAttributeManager _userDefinedAttributeManager = null;
        private string svlxFile;
        private string attributeFile;
        private string attributeFileName;
        private Boolean _bIsInsertMode;
        private MemoryStream attributeStream = null;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName"></param>
        public SUserDefinedAttributeReader(string fileName, bool bIsInsertMode)
        {
            _bIsInsertMode = bIsInsertMode;
            svlxFile = fileName;
            _userDefinedAttributeManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
        }

        //read version 2 file
        public Int32 ReadFile()
        {
            Int32 iCode = 0;
            attributeFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".attribute";
            // Keeps the file name only, for example "part.attribute" from "C:\m\part.svl".
            attributeFileName = attributeFile.Substring(attributeFile.LastIndexOf('\\') + 1, attributeFile.Length - attributeFile.LastIndexOf('\\') - 1);
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    //extract the attribute file from the svl directory
                    ICollection<ZipEntry> theEntries = zipFile.Entries;

                    ZipEntry theEntry = null;

                    // Uses the first entry matching either the exact name or any .attribute
                    // extension.
                    foreach (ZipEntry aEntry in theEntries)
                    {
                        String strExt = aEntry.FileName.Substring(aEntry.FileName.LastIndexOf('.') + 1, aEntry.FileName.Length - aEntry.FileName.LastIndexOf('.') - 1);
                        if (aEntry.FileName == attributeFileName || strExt == "attribute")
                        {
                            theEntry = aEntry;
                            break;
                        }
                    }
                    if (theEntry != null)
                    {
                        attributeStream = new MemoryStream();
                        theEntry.Extract(attributeStream);
                    }
                }
            }
            catch (System.Exception swwE)
            {
                iCode = -1;
                // On a failed read the stream is dropped, but the manager is still cleared below
                // unless insert mode is on, so in normal mode a failed read leaves the manager
                // empty and returns -1.
                attributeStream = null;
            }
            if (!_bIsInsertMode)
            {
                _userDefinedAttributeManager.Clear();
            }
            InitAttribute();
            return iCode;
        }
        //read version 2.2 file
        public Int32 ReadFile2()
        {
            Int32 iCode = 0;
            attributeStream = null;
            // Only a path ending in .attribute is read; any other path leaves the stream null, so
            // the call only clears the manager (outside insert mode) and returns 0.
            if (svlxFile.Substring(svlxFile.LastIndexOf('.') + 1) == "attribute")
            {
                attributeStream = new MemoryStream();

                FileStream fileStream = new FileStream(svlxFile, FileMode.Open, FileAccess.Read);

                //读取二进制数据
                byte[] buffer = new byte[fileStream.Length];

                fileStream.Read(buffer, 0, (Int32)(fileStream.Length));

                attributeStream.Write(buffer, 0, (Int32)(fileStream.Length));

                //读取完毕，关闭文件流
                fileStream.Close();
            }

            if (!_bIsInsertMode)
            {
                _userDefinedAttributeManager.Clear();
            }
            InitAttribute();
            return iCode;
        }

        //parsing attribute json file, initialize the attribute manager.
        private Int32 InitAttribute()
        {
            Int32 iRc = 0;

            if (attributeStream != null)
            {
                // Rewinds, because filling the stream left its position at the end.
                attributeStream.Seek(0, SeekOrigin.Begin);

                StreamReader sr = new StreamReader(attributeStream);
                string totalString = sr.ReadToEnd();

                Newtonsoft.Json.Linq.JObject jRoot = Newtonsoft.Json.Linq.JObject.Parse(totalString);

                //Parse the attribute element, to get all the instance attribute value
                Newtonsoft.Json.Linq.JArray InstancesAttributes = (Newtonsoft.Json.Linq.JArray)jRoot["Instances"];

                // Each element is one instance: an "id" property plus one property per attribute
                // title.
                foreach (Newtonsoft.Json.Linq.JObject instance_attribute in InstancesAttributes)
                {
                    InitAttribute(instance_attribute);
                }
            }
            return iRc;
        }

        //Initialize one instance's attribute
        private Int32 InitAttribute(Newtonsoft.Json.Linq.JObject instanceAttributesObject)
        {
            Int32 iRc = 0;
            Int32 propertyCount = instanceAttributesObject.Count;
            // Every property except "id" becomes one attribute, and each one fires the manager's
            // add event.
            foreach (Newtonsoft.Json.Linq.JToken token in instanceAttributesObject.Children())
            {
                Newtonsoft.Json.Linq.JProperty property = (Newtonsoft.Json.Linq.JProperty)token;
                if (property.Name != "id")
                {
                    int iOffset = 0;

                    if (_bIsInsertMode)
                    {
                        // The offset stays zero outside insert mode, so ids are then taken as
                        // written.
                        iOffset = SIDCreator.GetSVLIDOffset();
                    }
                    // The id is parsed as unsigned, cast to Int32 and shifted by the offset:
                    // {"id":"12","Color":"red"} with an offset of 100 gives
                    // AddInstanceAttribute(112, "Color", "red").
                    Int32 attributeId = (Int32)Convert.ToUInt32(instanceAttributesObject["id"].ToString()) + iOffset;
                    
                    
                    // Values are stored as their JSON text, so numbers or nested objects become
                    // strings.
                    _userDefinedAttributeManager.AddInstanceAttribute(attributeId, property.Name, property.Value.ToString());
                }
            }
            return iRc;
        }
    }
}
