/*
 * Carries the input for a read as one of three kinds (a byte buffer, an array of file paths or a
 * single path), and the constructor that was called records which kind in readType.
 */
namespace MIROVIA.SView.Base.Utils
{
	public class ReadParameter
	{
		/// <summary>
		/// ReadType values for a merge into the open scene and for an update load; no constructor
		/// sets them, so a parameter built here never reports either.
		/// </summary>
		public const int READFILE_TYPE_MERGE = 4;
		public const int READFILE_TYPE_UPDATELOAD = 5;
		int readType = 0;//1:ByteBuffer 2:FilePaths 3:FilePath
		byte[] dataByteBuffer;
		string[] filePaths ;
		string filePath;
		string addFileName;
		public string AddFileName { get { return addFileName; } set { addFileName = value; } }
		public ReadParameter(byte[] byteBuffer)
		{
			SetByteBuffer(byteBuffer);
			readType = 1;
		}

		public ReadParameter(string[] paths)
		{
			SetfilePaths(paths);
			readType = 2;
		}

		public ReadParameter(string path)
		{
			SetfilePath(path);
			readType = 3;
		}

		public int GetReadType()
		{
			return readType;
		}

		public int ReadType { get { return readType; } }

		public string FilePath { get { return filePath; } }
		/// <summary>
		/// The setters change only the stored value and never readType, so GetReadType keeps
		/// reporting the kind chosen by the constructor.
		/// </summary>
		public void SetByteBuffer(byte[] byteBuffer)
		{
			dataByteBuffer = byteBuffer;
		}

		public byte[] GetByteBuffer()
		{
			return dataByteBuffer;
		}

		public void SetfilePaths(string[] paths)
		{
			filePaths = paths;
		}

		public string[] GetfilePaths()
		{
			return filePaths;
		}
		public void SetfilePath(string path)
		{
			filePath = path;
		}

		public string GetfilePath()
		{
			return filePath;
		}
	}

}
