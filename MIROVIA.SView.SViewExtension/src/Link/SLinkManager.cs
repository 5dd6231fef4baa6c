/*
 * Owns the list of links for one document. Reading goes through SLinkReader, which parses each
 * stored link and hands it to AddLink; writing goes through SLinkWriter; both are created with a
 * back reference to this manager. When an undo manager is set, each method here that adds,
 * deletes, clears or edits links reports to its recorder, and the undo callbacks in SLink call
 * AddLink and DeleteLink here. Deletions and edits are reported before the list or the link
 * changes.
 */
using System;
using System.Collections.Generic;
using M3DCLI;
using SyriNex;
using UnDoCLI;

namespace MIROVIA.SView.SViewExtension.Link
{
    public class SLinkManager
    {
        private SLinkReader _reader = null;
        private SLinkWriter _writer = null;
        private CLIUnDoManager _undoManager = null;

        public string SVLFilePath
        {
            get { return _svlFilePath; }
            set { _svlFilePath = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public CLIUnDoManager UnDoManager
        {
            get { return _undoManager; }
            set { _undoManager = value; }
        }

        /// <summary>
        /// Null when no undo manager is attached; each mutating method checks it and then skips
        /// recording.
        /// </summary>
        public CLIUnDoRecorder UnDoRecorder
        {
            get
            {
                if (_undoManager == null)
                {
                    return null; 
                }
                return _undoManager.GetCLIUnDoRecorder();
            }
        }



        private List<SLink> _links = new List<SLink>();
        private string _svlFilePath = "";
        /// <summary>
        /// Default until a read replaces it with the file's "version" value.
        /// </summary>
        private string _version = "2.0";



        #region CONSTRUCTOR

        public SLinkManager()
        {
            _reader = new SLinkReader(this);
            _writer = new SLinkWriter(this);
        }

        public SLinkManager(CLIUnDoManager undoManager)
        {
            _reader = new SLinkReader(this);
            _writer = new SLinkWriter(this);
            _undoManager = undoManager;
        }

        #endregion



        #region METHODS

        //@brief:ReadFile method...
        public void ReadFile(string svlFilePath)
        {
            // Loaded links are appended through AddLink without clearing the current list, so with
            // an undo manager attached each loaded link is also recorded as a creation.
            _svlFilePath = svlFilePath;
            _reader.ReadLinkFile(_svlFilePath);

        }//end ReadFile method... 

        /// <summary>
        /// Same as ReadFile, but for a standalone .link file instead of an entry inside the .svlx
        /// archive.
        /// </summary>
        public void ReadFile2(string svlFilePath)
        {
            _svlFilePath = svlFilePath;
            _reader.ReadLinkFile2(_svlFilePath);

        }//end ReadFile2 method... 

        //@brief:WriteFile method...
        public void WriteFile(string svlFilePath)
        {
            _svlFilePath = svlFilePath;
            _writer.WriteLinkFile(_svlFilePath);

        }//end WriteFile method...


        /// <summary>
        /// Exact, case-sensitive match on the source path; returns a new list, empty when nothing
        /// matches.
        /// </summary>
        public List<SLink> GetLinkByPart(string modelPath)
        {
            List<SLink> partLinks = new List<SLink>();
            foreach (SLink link in GetAllLinkList())
            {
                if (modelPath == link.SrcPath)
                {
                    partLinks.Add(link);
                }
            }//for each-
            return partLinks;
        }


        /// <summary>
        /// Returns the live list, so changes made through it bypass undo recording.
        /// </summary>
        public List<SLink> GetAllLinkList()
        {
            return _links;
        }

        public void ClearData()
        {
            //Should record all link first...
            if (UnDoRecorder != null)
            {
                // Each link is reported to the recorder as deleted, with this manager as parent,
                // before Clear drops them all.
                for (int i = 0; i < _links.Count; i++)
                {
                    UnDoRecorder.DeleteObject(_links[i], this, CLIObjectType.CLI_Link, CLIObjectType.CLI_Link_Invalid);
                }
            }
            _links.Clear();
        }


        public void AddLink(SLink Link)
        {
            _links.Add(Link);
            if (UnDoRecorder != null)
            {
                UnDoRecorder.CreateObject(Link, this, CLIObjectType.CLI_Link, CLIObjectType.CLI_Link_Invalid);
            }
        }

        /// <summary>
        /// Builds a new link instead of adding objLink: target type and path come from the
        /// template, the source is the model's path and the condition its world position. A
        /// non-SModel model or non-SLink template adds nothing.
        /// </summary>
        public void AddLink(object objModel, object objLink)
        {
            if (!(objModel is SModel))
            {
                return;
            }
            SLink link = objLink as SLink;
            if (link == null)
            {
                return;
            }
            string srcPath = ((SModel)objModel).GetPath();
            string srcType = SLink.SrcType_Model;
            string condition = GetCondition(objModel);
            string targetType = link.TargetType;
            string targetPath = link.TargetPath;
            SLink newLink = new SLink(srcType, srcPath, targetType, targetPath, condition);
            AddLink(newLink);
        }//end AddLink method...


        private string GetCondition(object shape)
        {
            string condition = "";
            if (shape is SModel)
            {
                //pos=0.00 0.00 0.00 
                Vector3 translation = ((SModel)shape).GetWorldTransform().Translation();
                // Two decimals per axis: a translation of (1.234, -5, 0) gives "pos=1.23 -5.00
                // 0.00", the form SLink parses back into PosX, PosY and PosZ.
                condition = "pos=" + translation.m_x.ToString("0.00") + " " + translation.m_y.ToString("0.00") + " " + translation.m_z.ToString("0.00");
            }
            return condition;

        }// end GetCondition method...


        public void DeleteLink(SLink link)
        {
            if (UnDoRecorder != null)
            {
                // Reported before removal; List.Remove drops only the first matching reference and
                // does nothing if the link is absent.
                UnDoRecorder.DeleteObject(link, this, CLIObjectType.CLI_Link, CLIObjectType.CLI_Link_Invalid);
            }
            _links.Remove(link);

        }//DeleteLink1-

        public void DeleteLink(string srcPath, string condition)
        {
            for (int i = 0; i < _links.Count; i++)
            {
                SLink link = _links[i];
                // An empty condition deletes every link of the source path; otherwise source path
                // and condition must both match exactly.
                if (condition != "")
                {
                    if (link.SrcPath == srcPath && link.Condition == condition)
                    {
                        if (UnDoRecorder != null)
                        {
                            UnDoRecorder.DeleteObject(link, this, CLIObjectType.CLI_Link, CLIObjectType.CLI_Link_Invalid);
                        }
                        _links.Remove(link);
                        // Steps the index back because Remove shifts the next link into slot i:
                        // with [A, B] both matching, A is removed at i=0 and B is then checked at
                        // i=0 too.
                        i--;
                    }
                }
                else
                {
                    if (link.SrcPath == srcPath)
                    {
                        if (UnDoRecorder != null)
                        {
                            UnDoRecorder.DeleteObject(link, this, CLIObjectType.CLI_Link, CLIObjectType.CLI_Link_Invalid); 
                        }
                        _links.Remove(link);
                        i--;
                    }
                }
            }
        }//DeleteLink2-

        public void DeleteLinkByTarget(string targetPath, string targetType)
        {
            for (int i = 0; i < _links.Count; i++)
            {
                SLink link = _links[i];
                // Removes every link whose target path and type both match, using the same index
                // step-back after each removal.
                if (link.TargetPath == targetPath && link.TargetType == targetType)
                {
                    if (UnDoRecorder != null)
                    {
                        UnDoRecorder.DeleteObject(link, this, CLIObjectType.CLI_Link, CLIObjectType.CLI_Link_Invalid);
                    }
                    _links.Remove(link);
                    i--;
                }
            }
        }//DeleteLink3-




        /// <summary>
        /// Returns the first link with this exact source path and condition, or null.
        /// </summary>
        public SLink GetLink(string srcPath, string condition)
        {
            foreach (SLink link in _links)
            {
                if (link.SrcPath == srcPath && link.Condition == condition)
                {
                    return link;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the target type to the match, for a source holding links of several target kinds
        /// under one condition.
        /// </summary>
        public SLink GetLink(string srcPath, string condition, string targetType)
        {
            foreach (SLink link in _links)
            {
                if (link.SrcPath == srcPath && link.Condition == condition && link.TargetType == targetType)
                {
                    return link;
                }
            }
            return null;
        }

        public void EditLink(SLink Link, string srcType, string srcPath, string targetType, string targetPath, string condition)
        {
            //Should record edit object operation first...
            if (UnDoRecorder != null)
            {
                // Reported before SetValue so the recorder sees the link as it was before the
                // change.
                UnDoRecorder.EditObject(Link, CLIObjectType.CLI_Link);
            }

            Link.SetValue(srcType, srcPath, targetType, targetPath, condition);
        }




        #endregion
    }
}
