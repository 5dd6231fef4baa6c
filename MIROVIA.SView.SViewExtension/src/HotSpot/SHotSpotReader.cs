/*
 * Unpacks hotspot data from a model's zip archive (or from a loose .shotspot JSON file) and turns
 * it into SHotSpot objects, and also parses an XML hotspot description into hotspots with link
 * actions. On the JSON path, the archive is searched for the .shotspot entry, which is copied into
 * hotspotStream and then parsed by InitHotspots. Each resulting hotspot goes both to the shared
 * SHotSpotManager and to hotSpotList. Along the way, resource images and voice files are extracted
 * to folders on disk. The XML path, ReadHotSpotXml, fills only hotSpotList and keeps just the
 * hotspots that carry at least one action.
 */
using System;
using System.Collections.Generic;

using System.Text;
using Ionic.Zip;
using M3DCLI;
using System.Xml;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace MIROVIA.SView.SViewExtension.HotSpot
{
    public class SHotSpotReader
    {
        /// <summary>
        /// Receives every hotspot parsed from JSON through AddHotspot; with the parameterless
        /// constructor it stays null, so the JSON path needs the two-argument constructor.
        /// </summary>
        private SHotSpotManager _hotspotManager;
        /// <summary>
        /// Path of the zip archive; the .shotspot name, the resource folder and the voice cache
        /// folder are all derived from it.
        /// </summary>
        string svlxFile;

        string hotspotFile;
        string hotspotFileName;
        /// <summary>
        /// Holds the raw JSON bytes of the hotspot file; null means there is nothing for
        /// InitHotspots to parse.
        /// </summary>
        System.IO.MemoryStream hotspotStream = null;

        /// <summary>
        /// Appended to by the JSON path; ReadHotSpotXml clears it before refilling it.
        /// </summary>
        public List<SHotSpot> hotSpotList = new List<SHotSpot>();

        public SHotSpotReader()
        {

        }

        public SHotSpotReader(SHotSpotManager hotspotManager,string fileName)
        {
            _hotspotManager = hotspotManager;
            svlxFile = fileName;
        }
        /// <summary>
        /// Returns 0, or -1 if opening or reading the archive throws; in both cases it still parses
        /// whatever stream is set and extracts resources.
        /// </summary>
        public int ReadHotspotFile()
        {
            int ret = 0;
            // Example: "C:\a\model.svlx" gives "C:\a\model.shotspot", and hotspotFileName becomes
            // "model.shotspot".
            hotspotFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".shotspot";
            hotspotFileName = hotspotFile.Substring(hotspotFile.LastIndexOf('\\')+1, hotspotFile.Length - hotspotFile.LastIndexOf('\\')-1);
            try
            {
                using (ZipFile zip = new ZipFile(svlxFile, System.Text.Encoding.UTF8))
                {
                    ICollection<ZipEntry> entries = zip.Entries;
                    ZipEntry entry= null;
                    foreach (ZipEntry zipEntry in entries)
                    {
                        // Takes the text after the last dot, e.g. "x\model.shotspot" gives
                        // "shotspot"; a name with no dot yields the whole name because LastIndexOf
                        // returns -1.
                        string fileExt = zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1, zipEntry.FileName.Length - zipEntry.FileName.LastIndexOf('.') - 1);
                        // The first entry that either has the expected file name or any .shotspot
                        // extension is taken, so an archive holding several .shotspot entries uses
                        // the first one listed.
                        if (zipEntry.FileName == hotspotFileName||fileExt == "shotspot")
                        {
                            entry = zipEntry;
                            break;
                        }
                    }
                    // With no matching entry the stream is left untouched, which on a fresh reader
                    // means null and no hotspots are created.
                    if(entry!=null)
                    {
                        hotspotStream = new System.IO.MemoryStream();
                        entry.Extract(hotspotStream);
                    }
                }
            }
            catch (Exception e)
            {
                // The failure is only reported through the return value; the parsing and resource
                // steps below still run.
                ret = -1;
            }
            InitHotspots();
            // Opens the archive a second time on its own; it does not depend on a hotspot entry
            // being found.
            ExtractRes();//获取热点图片资源
            return ret;
        }

        private void ExtractRes()
        {
            // Example: "C:\a\model.svlx" gives the folder "C:\a\model_hotspotres", the same folder
            // the writer's CopyRes later reads from.
            string extractPath = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + "_hotspotres";
            string resName = "hotspotres/";
            try
            {
                string extractRoot = System.IO.Path.GetFullPath(extractPath).TrimEnd('\\') + "\\";
                using (ZipFile zip = new ZipFile(svlxFile, System.Text.Encoding.UTF8))
                {
                    foreach (ZipEntry e in zip.Entries)
                    {
                        // "hotspotres/" is exactly 11 characters, so the length test leaves out
                        // the folder entry itself and keeps only items inside it.
                        if (e.FileName.Length > 11 && e.FileName.Substring(0, 11) == resName)//首先确定是否为热点资源文件
                        {
                            // Skips any entry whose resolved target would fall outside
                            // extractRoot, for example a name containing "..\".
                            if (!System.IO.Path.GetFullPath(System.IO.Path.Combine(extractRoot, e.FileName)).StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                                continue;
                            // Extract keeps the entry's relative path, so files land under a
                            // nested hotspotres folder inside extractPath.
                            e.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            // Moves the extracted files up one level, e.g. "model_hotspotres\hotspotres\img\a.png"
            // becomes "model_hotspotres\img\a.png", and then removes the nested folder.
            CopyDirectory(extractPath + "//hotspotres", extractPath);
            DeleteDirectory(extractPath + "//hotspotres");
        }
        /// <summary>
        /// Deletes recursively; a missing folder is a no-op, and deletion errors are rethrown to
        /// the caller.
        /// </summary>
        private void DeleteDirectory(string srcPath)
        {
            if (!System.IO.Directory.Exists(srcPath))
                return;
            try
            {
                System.IO.Directory.Delete(srcPath, true);
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// Copies a folder tree recursively, overwriting existing files; a missing source is a
        /// no-op, and IO errors propagate unchanged.
        /// </summary>
        private void CopyDirectory(string srcdir, string desdir)
        {
            if (!System.IO.Directory.Exists(srcdir))
                return;
            try
            {
                if (!System.IO.Directory.Exists(desdir))
                {
                    System.IO.Directory.CreateDirectory(desdir);
                }
                //拷贝文件
                string[] entries = System.IO.Directory.GetFileSystemEntries(srcdir);

                foreach (string path in entries)
                {

                    if (System.IO.Directory.Exists(path))//如果文件夹里仍有文件夹，递归
                    {
                        // The target subfolder takes the last path segment of the source folder
                        // under desdir.
                        string targetSubdirectory = desdir + "\\" + path.Substring(path.LastIndexOf("\\") + 1);
                        if (!System.IO.Directory.Exists(targetSubdirectory))
                        {
                            System.IO.Directory.CreateDirectory(targetSubdirectory);
                        }
                        this.CopyDirectory(path, targetSubdirectory);
                    }
                    else    //不是文件夹就直接拷贝文件
                    {
                        string name = path.Substring(path.LastIndexOf("\\") + 1);
                        name = desdir + "\\" + name;
                        if (!System.IO.Directory.Exists(desdir))
                            System.IO.Directory.CreateDirectory(desdir);
                        System.IO.File.Copy(path, name, true);
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads hotspots from a loose file; only an extension of exactly "shotspot"
        /// (case-sensitive) is read, anything else leaves the stream null and adds nothing, and it
        /// always returns 0.
        /// </summary>
        public int ReadHotspotFile(string fileName)
        {
            int err = 0;
            hotspotStream = null;
            string fileExt = fileName.Substring(fileName.LastIndexOf('.') + 1);

            if (fileExt == "shotspot")
            {
                hotspotStream = new System.IO.MemoryStream();
                // Reads the whole file into memory so InitHotspots can parse it exactly as it
                // parses an archive entry.
                System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] fileBytes = new byte[fileStream.Length];
                fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                hotspotStream.Write(fileBytes, 0, (int)fileStream.Length);
                fileStream.Close();
            }
            InitHotspots();
            return err;
        }
        
        private int InitHotspots()
        {
           int err = 0;

            if (hotspotStream != null)
            {
                // Writing or extracting leaves the position at the end, so without rewinding
                // ReadToEnd would return an empty string.
                hotspotStream.Seek(0, System.IO.SeekOrigin.Begin);
                System.IO.StreamReader sr = new System.IO.StreamReader(hotspotStream);
                string data = sr.ReadToEnd();
                CreateHotSpotFromJson(data);
            }
            return err;
        }

        /// <summary>
        /// Expects an object with a "hotspots" array of objects; a missing key gives a null array
        /// and the foreach throws. Hotspots are appended and the list is not cleared first.
        /// </summary>
        public void CreateHotSpotFromJson(string hotspotJson)
        {                     
            JArray hotspotArray = (JArray)JObject.Parse(hotspotJson)["hotspots"];

            foreach(JObject hotspotObject in hotspotArray)
            {
                InitHotspot(hotspotObject);
            }

        }

        /// <summary>
        /// Fields id, name, description, position[0..2] and camera[0..9] are required; a missing
        /// one makes ToString run on null and throw. The other keys fall back to defaults.
        /// </summary>
        private int InitHotspot(JObject hotspotObject)
        {
            int err = 0;
            SHotSpot hotSpot = new SHotSpot();
            hotSpot.ID = Convert.ToUInt32(hotspotObject["id"].ToString());
            hotSpot.name = hotspotObject["name"].ToString();
            hotSpot.describe = hotspotObject["description"].ToString();
            // Defaults for absent keys: visible is true, the view, step and process ids are -1,
            // the voice name is "" and the projection type is 0.
            if(hotspotObject["visible"]!=null)
                hotSpot.isVisible = Convert.ToBoolean(hotspotObject["visible"].ToString());
            else
                hotSpot.isVisible = true;
            if(hotspotObject["modelViewID"]!=null)
                hotSpot.modelViewID = int.Parse(hotspotObject["modelViewID"].ToString());
            else
                hotSpot.modelViewID = -1;
            if (hotspotObject["animationStepID"] != null)
                hotSpot.AnimationStepID = int.Parse(hotspotObject["animationStepID"].ToString());
            else
                hotSpot.AnimationStepID = -1;
            if (hotspotObject["animationProcessID"] != null)
                hotSpot.AnimationProcessID = int.Parse(hotspotObject["animationProcessID"].ToString());
            else
                hotSpot.AnimationProcessID = -1;
            // A non-empty voice name also copies that sound out of the archive into the temporary
            // cache.
            if (hotspotObject["voiceFileName"] != null)
            {
                hotSpot.voiceFileName = hotspotObject["voiceFileName"].ToString();
                if(!string.IsNullOrEmpty(hotSpot.voiceFileName))
                    CacheVoiceFile(hotSpot.voiceFileName);//缓存热点声音文件，到临时目录
            }
            else
                hotSpot.voiceFileName = "";
            hotSpot.posX = Convert.ToSingle(hotspotObject["position"][0].ToString());
            hotSpot.posY = Convert.ToSingle(hotspotObject["position"][1].ToString());
            hotSpot.posZ = Convert.ToSingle(hotspotObject["position"][2].ToString());

            // The camera array holds 10 numbers: 0–2 position, 3–6 rotation in W, X, Y, Z order,
            // and 7–9 zoom, matching the order SHotspotWriter writes.
            hotSpot.cameraPositionX = Convert.ToSingle(hotspotObject["camera"][0].ToString());
            hotSpot.cameraPositionY = Convert.ToSingle(hotspotObject["camera"][1].ToString());
            hotSpot.cameraPositionZ = Convert.ToSingle(hotspotObject["camera"][2].ToString());

            hotSpot.cameraRotationW = Convert.ToSingle(hotspotObject["camera"][3].ToString());
            hotSpot.cameraRotationX = Convert.ToSingle(hotspotObject["camera"][4].ToString());
            hotSpot.cameraRotationY = Convert.ToSingle(hotspotObject["camera"][5].ToString());
            hotSpot.cameraRotationZ = Convert.ToSingle(hotspotObject["camera"][6].ToString());

            hotSpot.cameraZoomX = Convert.ToSingle(hotspotObject["camera"][7].ToString());
            hotSpot.cameraZoomY = Convert.ToSingle(hotspotObject["camera"][8].ToString());
            hotSpot.cameraZoomZ = Convert.ToSingle(hotspotObject["camera"][9].ToString());

            if (hotspotObject["cameraProjectionType"] == null)
                hotSpot.cameraProjectionType = 0;
            else
                hotSpot.cameraProjectionType = Convert.ToInt16(hotspotObject["cameraProjectionType"].ToString()); 

            // Registers the hotspot with the manager first and then records it in this reader's
            // list.
            _hotspotManager.AddHotspot(hotSpot);
            this.hotSpotList.Add(hotSpot);

            return err;
        }

        /// <summary>
        /// 热点的声音文件缓存到临时目录
        /// </summary>
        /// <param name="voiceFileName">声音文件名</param>
        public void CacheVoiceFile(string voiceFileName)
        {
            // The cache folder sits under the user's Personal (Documents) folder and is keyed by
            // the current process id, so separate running instances do not share it.
            string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Designer Temp\\" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString();//临时文件夹路径
            // With the parameterless constructor svlxFile is null and nothing is cached.
            if (svlxFile == null)
            {
                return;
            }
            int lastIndex = svlxFile.LastIndexOf("\\");
            int dotLastIndex = svlxFile.LastIndexOf(".");
            // Takes the model name between the last backslash and the last dot, e.g.
            // "C:\a\model.svlx" gives "model", which adds a per-model subfolder.
            string fileName = svlxFile.Substring(lastIndex + 1, dotLastIndex - lastIndex - 1);
            if (fileName != null && fileName != "")
            {
                //根据文件名新建一个文件夹，用以存放模型文件对应的声音文件
                path = path + "\\" + fileName;
            }

            path += "\\Voice";//新建文件夹暂存声音文件
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            // Voice files are looked up in the archive's Voice folder by exact entry name.
            string entryName = "Voice/" + voiceFileName;//根据热点文件与相对路径制作出正确的Zip内容

            try
            {
                string voiceDir = System.IO.Path.GetFullPath(path).TrimEnd('\\') + "\\";
                string voicePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(voiceDir, voiceFileName));
                // Names that resolve outside the Voice folder are skipped without extracting
                // anything.
                if (!voicePath.StartsWith(voiceDir, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                using (ZipFile zip = new ZipFile(svlxFile, System.Text.Encoding.UTF8))
                {//读取zip文件
                    ICollection<ZipEntry> entries = zip.Entries;
                    ZipEntry entry = null;
                    foreach (ZipEntry zipEntry in entries)
                    {
                        if (zipEntry.FileName == entryName)
                        {
                            entry = zipEntry;
                            break;
                        }
                    }
                    if (entry != null)
                    {

                        System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                        entry.Extract(memStream);//提取出来的文件数据
                        // Rewinds after extraction so the read below starts at the first byte.
                        memStream.Seek(0, System.IO.SeekOrigin.Begin);
                        //将数据输到文件系统中
                        System.IO.FileStream fileStream = new System.IO.FileStream(voicePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                        // Each file is written with FileMode.Create, so an earlier cached copy is
                        // overwritten; any exception in this block is swallowed.
                        byte[] fileBytes = new byte[memStream.Length];
                        memStream.Read(fileBytes, 0, (int)memStream.Length);
                        fileStream.Write(fileBytes, 0, fileBytes.Length);
                        fileStream.Close();
                        memStream.Close();
                    }

                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Rebuilds hotSpotList from XML; these hotspots are not passed to the manager.
        /// </summary>
        public void ReadHotSpotXml(string xmlstring)
        {
            XmlDocument xDoc = new XmlDocument();

            //去掉编辑时附加上去的撤销数据
            string endTag = "</Root>";
            // Drops everything after the last "</Root>", so trailing undo data does not make
            // LoadXml fail.
            int tagIndex = xmlstring.LastIndexOf(endTag) + endTag.Length;
            string hotspotXml = xmlstring.Remove(tagIndex);
            xDoc.LoadXml(hotspotXml);
            XmlNodeList childNodeList = xDoc.SelectNodes("Root/HotSpots");

            hotSpotList.Clear();
            for (int i = 0; i < childNodeList.Count; i++)
            {
                //hotspots 根节点
                XmlElement rootNode = (XmlElement)childNodeList.Item(i);
                if (rootNode.Name.Equals("HotSpots"))
                {
                    foreach (XmlNode childNode in rootNode.ChildNodes)
                    {
                        // Children are cast directly to XmlElement, so a non-element child such as
                        // an XML comment throws InvalidCastException.
                        XmlElement childElement = (XmlElement)childNode;
                        if (childElement.Name.Equals("HotSpot"))
                        {
                            SHotSpot hotspot = GetHotSpotParameter(childNode);
                            // Hotspots without any recognised action are dropped.
                            if (hotspot.GetActionList().Count > 0)
                            {
                                hotSpotList.Add(hotspot);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the Links and Actions children, then builds the hotspot from its attributes; if
        /// several Links or Actions elements exist, the last one wins.
        /// </summary>
        private SHotSpot GetHotSpotParameter(XmlNode childNode)
        {
            List<string> links = new List<string>();
            List<SHotSpotAction> linkActions = new List<SHotSpotAction>();

            XmlElement hotSpotNode = (XmlElement)childNode;
            XmlNodeList childNodes = hotSpotNode.ChildNodes;

            for (int i = 0; i < childNodes.Count; i++)
            {
                XmlElement item = (XmlElement)childNodes.Item(i);
                if ("Links".Equals(item.Name))
                {
                    links = GetHotSpotLinks(item);
                }
                if ("Actions".Equals(item.Name))
                {
                    linkActions = GetHotSpotActions(item);
                }

            }

            // ID, Name, Ref, Enable, Text and Visible are required; a missing one throws on
            // .Value. StartPos and EndPos default to "0 0 0".
            string id = hotSpotNode.Attributes["ID"].Value;
            string name = hotSpotNode.Attributes["Name"].Value;
            string refer = hotSpotNode.Attributes["Ref"].Value;
            string enable = hotSpotNode.Attributes["Enable"].Value;
            string text = hotSpotNode.Attributes["Text"].Value;
            string visible = hotSpotNode.Attributes["Visible"].Value;
            string startPos = "0 0 0";
            if (hotSpotNode.Attributes["StartPos"] != null)
            {
                startPos = hotSpotNode.Attributes["StartPos"].Value;
            }
            string endPos = "0 0 0";
            if (hotSpotNode.Attributes["EndPos"] != null)
            {
                endPos = hotSpotNode.Attributes["EndPos"].Value;
            }

            // Enable and Visible must parse as bool ("true" or "false", in any case), and ID must
            // parse as an unsigned 64-bit number, otherwise Parse throws.
            SHotSpot hotspot = new SHotSpot(ulong.Parse(id), name, refer, text, bool.Parse(enable), bool.Parse(visible), startPos, endPos);
            hotspot.SetLinkStr(links);
            hotspot.SetActionList(linkActions);
            hotspot.SetRelationShape(GetRelationShape(links));
            return hotspot;
        }

        /// <summary>
        /// Returns the inner text of each Link child in document order; other child names are
        /// ignored.
        /// </summary>
        private List<string> GetHotSpotLinks(XmlElement linkNode)
        {
            List<string> links = new List<string>();
            XmlNodeList childNodes = linkNode.ChildNodes;

            for (int i = 0; i < childNodes.Count; i++)
            {
                XmlElement item = (XmlElement)childNodes.Item(i);
                if ("Link".Equals(item.Name))
                {
                    string linkStr = item.InnerText;
                    links.Add(linkStr);
                }
            }

            return links;
        }

        /// <summary>
        /// Builds one action per Action child according to its Type attribute; types that match no
        /// branch are silently skipped.
        /// </summary>
        private List<SHotSpotAction> GetHotSpotActions(XmlElement actionsNode)
        {
            List<SHotSpotAction> actions = new List<SHotSpotAction>();
            XmlNodeList childNodes = actionsNode.ChildNodes;

            for (int i = 0; i < childNodes.Count; i++)
            {
                XmlElement item = (XmlElement)childNodes.Item(i);
                if ("Action".Equals(item.Name))
                {
                    string actionID = item.Attributes["ID"].Value;
                    string type = item.Attributes["Type"].Value;
                    // File, FTP and web actions share one class that stores only the Url.
                    if (type.Equals(SHotSpotActionType.OPENFILE) ||
                        type.Equals(SHotSpotActionType.OPENFTP) ||
                        type.Equals(SHotSpotActionType.OPENWEB))
                    {
                        string url = item.Attributes["Url"].Value;
                        // No resource bytes are loaded here; the action is built with a null
                        // array.
                        byte[] resFile = null;

                        SHotSpotOpenUrlAction linkAction = new SHotSpotOpenUrlAction(int.Parse(actionID), type, url, resFile);
                        actions.Add(linkAction);
                    }
                    else if (type.Equals(SHotSpotActionType.OPENVIEW))
                    {
                        string viewId = item.Attributes["ViewID"].Value;
                        SHotSpotOpenViewAction linkAction = new SHotSpotOpenViewAction(int.Parse(actionID), type, int.Parse(viewId));
                        actions.Add(linkAction);
                    }
                    else if (type.Equals(SHotSpotActionType.SHOWNOTE))
                    {
                        string part = item.Attributes["Part"].Value;
                        string noteId = item.Attributes["NoteID"].Value;
                        SHotSpotShowNoteAction linkAction = new SHotSpotShowNoteAction(int.Parse(actionID), type, part, int.Parse(noteId));
                        actions.Add(linkAction);
                    }
                    else if (type.Equals(SHotSpotActionType.PLAYANIMATION))
                    {
                        string playMode = item.Attributes["PlayMode"].Value;
                        // Absent ProcessID or StepID attributes become the string "0".
                        string processID = "0";
                        if (item.Attributes["ProcessID"] != null)
                            processID = item.Attributes["ProcessID"].Value;
                        string stepID = "0";
                        if (item.Attributes["StepID"] != null)
                            stepID = item.Attributes["StepID"].Value;
                        SHotSpotOpenAniAction linkAction = new SHotSpotOpenAniAction(int.Parse(actionID), type, playMode, processID, stepID);
                        actions.Add(linkAction);
                    }
                    else if (type.Equals(SHotSpotActionType.SHOWDESCRIPTION))
                    {
                        string text = item.Attributes["Text"].Value;
                        SHotSpotDescriptionAction descAction = new SHotSpotDescriptionAction(int.Parse(actionID), type, text);
                        actions.Add(descAction);
                    }
                    else if (type.Equals(SHotSpotActionType.HIGHLIGHTPARTS))
                    {
                        // Collects the inner text of each Part child as the list of parts to
                        // highlight.
                        List<string> parts = new List<string>();
                        XmlNodeList partNodes = item.ChildNodes;
                        for (int j = 0; j < partNodes.Count; j++)
                        {
                            XmlElement part = (XmlElement)partNodes.Item(j);
                            if ("Part".Equals(part.Name))
                            {
                                string inner = part.InnerText;
                                parts.Add(inner);
                            }
                        }
                        SHotSpotHighLightPartAction highlightAction = new SHotSpotHighLightPartAction(int.Parse(actionID), type, parts);
                        actions.Add(highlightAction);
                    }
                }
            }
            return actions;
        }

        private SShape GetRelationShape(List<string> linkList)
        {
            return null;
        }
    }
}
