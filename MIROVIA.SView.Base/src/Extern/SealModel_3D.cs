/*
 * Describes one seal by name, file paths and an icon object, and can load that icon from an image
 * file on disk.
 */
namespace MIROVIA.SView.Base.Extern
{
    using System.IO;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// SealModel_3D
    /// </summary>
    public class SealModel_3D
    {
        private string _defaultPicture = "0";

        public SealModel_3D()
        {
        }

        public SealModel_3D(string name, object icon)
        {
            Name = name;
            SealIcon = icon;
        }


        public object SealIcon
        {
            get;
            set;
        }
        
        public string Name
        {
            get;
            set;
        }

        public string SealPath
        {
            get;
            set;
        }

        public string RealPath
        {
            get;
            set;
        }

        public string DefaultPicture
        {
            get
            {
                return _defaultPicture;
            }
            set
            {
                _defaultPicture = value;
            }
        }
        /// <summary>
        /// The path is recorded in RealPath before it is checked, so a missing file leaves RealPath
        /// set while SealIcon keeps its previous value.
        /// </summary>
        public void SetIcon(string path)
        {
            BitmapImage icon = null;
            this.RealPath = path;
			if (!File.Exists(path))
			{
				return;
			}

            // The file is opened read-only but shared for reading and writing, so it can be read
            // while another process holds it open. Its full length is read into memory.
            using (BinaryReader binaryReader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                FileInfo info = new FileInfo(path);
                byte[] bytes = binaryReader.ReadBytes((int)info.Length);
                binaryReader.Close();
                icon = new BitmapImage();
                icon.BeginInit();
                // The bitmap's source is a memory stream over the copied bytes rather than the
                // file stream.
                icon.StreamSource = new MemoryStream(bytes);
                icon.EndInit();
                icon.CacheOption = BitmapCacheOption.Default;
                binaryReader.Dispose();
            }
            this.SealIcon = icon;
        }
    }
}
