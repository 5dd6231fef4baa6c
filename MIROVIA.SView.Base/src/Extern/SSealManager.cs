/*
 * Keeps a list of seal entries and loads a seal's icon image from disk. SSealManager adds entries
 * without duplicates and removes them only when present. SealModel holds a seal's name, paths and
 * icon, and SetIcon turns an image file into a BitmapImage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace MIROVIA.SView.Base.Extern
{
    public class SSealManager
    {
        private List<SealModel> _firstGeneration = new List<SealModel>();

        public SSealManager()
        {

        }

        public void Add(SealModel data)
        {
            // Contains uses reference equality, since SealModel does not override Equals, so two
            // separate objects with the same name both get added.
            if (_firstGeneration != null && !_firstGeneration.Contains(data))
            {
                _firstGeneration.Add(data);
            }
        }

        public void Remove(SealModel data)
        {
            if (_firstGeneration != null && _firstGeneration.Contains(data))
            {
                _firstGeneration.Remove(data);
            }
        }

        public void Clear()
        {
            _firstGeneration.Clear();
        }


        /// <summary>
        /// The setter replaces the whole list; setting it to null makes Add and Remove do nothing.
        /// </summary>
        public List<SealModel> FirstGeneration
        {
            get { return _firstGeneration; }
            set { _firstGeneration = value; }
        }
    }

    public class SealModel
    {
        public SealModel() { }

        public SealModel(string name, object icon)
        {
            Name = name;
            SealIcon = icon;
        }

        public object SealIcon { get; set; }

        public string Name { get; set; }

        public string SealPath { get; set; }

        public string RealPath { get; set; }

        private string _defaultPicture = "0";
        public string DefaultPicture { get { return _defaultPicture; } set { _defaultPicture = value; } }

        public void SetIcon(string path)
        {
            BitmapImage iconImg = null;
            // RealPath is recorded even when the file does not exist; in that case SealIcon keeps
            // its previous value.
            RealPath = path;
            if (!File.Exists(path)) return;
            using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                FileInfo fi = new FileInfo(path);
                // The whole file is read into memory and the image is decoded from that copy, so
                // the file is not held open after this method. FileShare.ReadWrite allows the open
                // even while another process is writing the file.
                Byte[] bytes = reader.ReadBytes((int)fi.Length);
                reader.Close();
                iconImg = new BitmapImage();
                iconImg.BeginInit();
                iconImg.StreamSource = new MemoryStream(bytes);
                iconImg.EndInit();
                iconImg.CacheOption = BitmapCacheOption.Default;
                reader.Dispose();
            }
            SealIcon = iconImg;
        }
    }
}
