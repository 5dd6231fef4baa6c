/*
 * Holds the summary values of a model as described by the server's load-info JSON, and gives the
 * folder for temporary downloads. Commucator.GetLoadInfo fills only fileSize and uses TmpDirectory
 * to place a downloaded data file.
 */
using System;


namespace MIROVIA.SView.Base.Loader
{
    public class LoadInfo
    {
        private int _faceCount;
        private int _fileSize;
        private int _instanceCount;
        private int _modelCount;
        private int _pmiCount;
        private string _previewImage;
        private int _triangleCount;
        private string _unit;
        private int _viewCount;

        /// <summary>
        /// Each read checks for the Tmp folder under the user's Personal folder and creates it if
        /// needed. The trailing backslash lets callers append a file name directly, as GetLoadInfo
        /// does.
        /// </summary>
        public string TmpDirectory 
        {
            get 
            {
                string fullPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tmp\\";
                if (!System.IO.Directory.Exists(fullPath))
                {
                    System.IO.Directory.CreateDirectory(fullPath);
                }
                return fullPath;

            }
        }

    

        public int faceCount
        {
            get { return _faceCount; }
            set { _faceCount = value; }
        }
        /// <summary>
        /// GetLoadInfo compares this against 200 to decide whether a separate data file is
        /// downloaded.
        /// </summary>
        public int fileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }
        public int instanceCount
        {
            get { return _instanceCount; }
            set { _instanceCount = value; }
        }
        public int modelCount
        {
            get { return _modelCount; }
            set { _modelCount = value; }
        }
        public int pmiCount
        {
            get { return _pmiCount; }
            set { _pmiCount = value; }
        }
        public string previewImage
        {
            get { return _previewImage; }
            set { _previewImage = value; }
        }
        public int triangleCount
        {
            get { return _triangleCount; }
            set { _triangleCount = value; }
        }
        public string unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        public int viewCount
        {
            get { return _viewCount; }
            set { _viewCount = value; }
        }
    }
}
