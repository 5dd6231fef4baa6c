/*
 * Keeps a list of recently used documents, plus the last inserted and last replaced document
 * paths, in one JSON file under the user's Personal folder. It also turns the recent paths into
 * gallery items whose commands call the handler set through SetOpenEvent. The constructor fixes
 * the file path, and GetRecentDocument loads the file into the shared record field. Every setter
 * rewrites the whole record, so loading first keeps saved recent entries from being overwritten
 * with an empty list.
 */
using MIROVIA.SView.ControlData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// Serialized as the whole JSON file; the insert and replace setters keep at most one entry in
    /// their lists.
    /// </summary>
    public class DocumentInfo
    {
        public List<string> RecentDocument = new List<string>();
        public List<string> InsertedDoc = new List<string>();
        public List<string> ReplacedDoc = new List<string>();
    }

    public class DocumentOperation
    {
        public delegate void OpenCommandHandler(string name);
        private event OpenCommandHandler  OpenCommandDelegate;
        private string documentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        private DocumentInfo record = new DocumentInfo();
        public DocumentOperation()
        {
            GetFileDirectory();
        }

        private void GetFileDirectory()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TalraTo\SView Designer\RecentDocument\");
            if (!FileHelper.IsExistDirectory(dir))
                FileHelper.CreateDir(dir);
            // dir is an absolute path, so Path.Combine ignores the Personal prefix and the result
            // is dir followed by RecentDocument.json.
            documentPath =Path.Combine(documentPath, dir + "RecentDocument.json");
        }
        public void GetRecentDocument(RecentDocuments documents)
        {
            if (!FileHelper.IsExistFile(documentPath)) return;
            if (documents == null)
                documents = new RecentDocuments();

            // Replaces record with the file contents; a file holding only JSON null makes record
            // null, which the next check guards against.
            GetJsonData(documentPath);
            if (record != null && record.RecentDocument != null)
            {
                documents.Clear();
                for (int i = 0; i < record.RecentDocument.Count; i++)
                {
                    RecentDocumentData data = new RecentDocumentData
                    {
                        Label = record.RecentDocument[i],
                        Index = i + 1,   // id
                        Command = GetControlCommander()
                    };
                    documents.GalleryItemDataCollection.Add(data);
                    // Checked after adding, so items for i from 0 to 10 are added: with 15 stored
                    // paths the gallery gets 11 entries, Index 1 to 11.
                    if(i>9) break;
                }
            }
        }
        private ICommand GetControlCommander()
        {
            // Each item gets its own command instance, all routed to ExcuteCmd.
            return new DelegateCommand<string>(ExcuteCmd);
        }
        private void ExcuteCmd(string filePath)
        {
            // Empty paths are ignored, and so is any call made while no handler is set.
            if(!string.IsNullOrEmpty(filePath))
                OpenCommandDelegate?.Invoke(filePath);
        }

        public void SetOpenEvent(OpenCommandHandler handle)
        {
            // Plain assignment, so a later call replaces the earlier handler.
            OpenCommandDelegate = handle;
        }
        private void GetJsonData(string filePath)
        {
            string fileContent = "";
            if(FileHelper.IsExistFile(filePath))
                fileContent = File.ReadAllText(filePath);
            // A missing or empty file leaves the current record untouched.
            if(!string.IsNullOrEmpty(fileContent))
                record = JsonConvert.DeserializeObject<DocumentInfo>(fileContent);
        }

        private void SaveJsonData(string filePath)
        {
            string json = JsonConvert.SerializeObject(record);

            // FileMode.Create overwrites any existing file, so it holds only the latest serialized
            // record.
            FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(stream);
            sw.WriteLine(json);
            sw.Flush();
            sw.Close();
            stream.Close();
        }

        public void AddRecentDocument(RecentDocuments oldDocument, RecentDocuments newDocument, string path)
        {
            if(record == null)
                record = new DocumentInfo();

            // The stored recent list is rebuilt from scratch; when newDocument is null it stays
            // empty in memory and nothing is written.
            record.RecentDocument.Clear();
            int index = 1;
            if (newDocument != null)
            {
                // The new path goes first and takes Index 1.
                if (!string.IsNullOrEmpty(path))
                {
                    RecentDocumentData data = new RecentDocumentData
                    {
                        Label = path,
                        Index = index++,
                        Command = GetControlCommander()
                    };
                    record.RecentDocument.Add(path);
                    // Items are appended to newDocument without clearing it first.
                    newDocument.GalleryItemDataCollection.Add(data);
                }

                if (oldDocument != null && oldDocument.GalleryItemDataCollection.Count > 0)
                {
                    for (int i = 0; i < oldDocument.GalleryItemDataCollection.Count; i++)
                    {
                        string name = oldDocument.GalleryItemDataCollection[i].Label;
                        // Old entries keep their existing commands instead of getting new ones.
                        ICommand cmd = oldDocument.GalleryItemDataCollection[i].Command;
                        // Skipping the new path moves it to the front instead of listing it twice.
                        if (name.Equals(path)) continue;
                        if (!string.IsNullOrEmpty(name))
                        {
                            RecentDocumentData data = new RecentDocumentData
                            {
                                Label = name,
                                Index = index++,
                                Command = cmd
                            };
                            record.RecentDocument.Add(name);
                            newDocument.GalleryItemDataCollection.Add(data);
                        }
                        // index is the next number to hand out; with a path given, nine old
                        // entries bring it to 11, so at most ten paths are kept.
                        if (index > 10) break;
                    }
                }

                if (record.RecentDocument.Count > 0 && !string.IsNullOrEmpty(documentPath))
                    SaveJsonData(documentPath);
            }
        }

        public void SetInsertedDocument(string strInsertedPath)
        {
            if (record == null)
                record = new DocumentInfo();
            // Only the latest inserted path is kept; saving writes the recent and replaced lists
            // too.
            record.InsertedDoc.Clear();
            record.InsertedDoc.Add(strInsertedPath);
            if (!string.IsNullOrEmpty(documentPath))
                SaveJsonData(documentPath);
        }

        public string GetInsertedDocument()
        {
            if (record != null && record.InsertedDoc.Count > 0)
                return record.InsertedDoc[0];
            // An empty string means no inserted path is stored.
            return "";
        }

        public void SetReplacedDocument(string strReplacedPath)
        {
            if (record == null)
                record = new DocumentInfo();
            record.ReplacedDoc.Clear();
            record.ReplacedDoc.Add(strReplacedPath);
            if (!string.IsNullOrEmpty(documentPath))
                SaveJsonData(documentPath);
        }

        public string GetReplacedDocument()
        {
            if (record != null && record.ReplacedDoc.Count > 0)
                return record.ReplacedDoc[0];
            // Returns an empty string when no replaced path is stored, the same as
            // GetInsertedDocument.
            return "";
        }
    }
}
