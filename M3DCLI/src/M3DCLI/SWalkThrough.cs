/*
 * Walkthrough measure that adds a stored walkthrough shape value to SMeasure. Its constructor runs
 * Init and disposes the object if Init fails.
 */
namespace M3DCLI
{
    public class SWalkThrough : SMeasure
    {

        /// <summary>
        /// Stored as int but read and written as uint; in an unchecked context 3000000000 is stored
        /// as -1294967296 and comes back as 3000000000.
        /// </summary>
        int m_walkThroughShape;

        public SWalkThrough()
        {
            // Stays false if Init throws, so the finally block disposes the half-built object
            // before the exception leaves.
            bool isInitNative = false;
            try
            {
                m_walkThroughShape = 0;
                Init();
                isInitNative = true;
            }
            finally
            {
                if (!isInitNative)
                    Dispose(true);
            }
        }

        public uint GetWalkThroughShape()
        {
            return (uint)m_walkThroughShape;
        }
        public void SetWalkThroughShape(uint walkThroughShape)
        {
            this.m_walkThroughShape = (int)walkThroughShape;
        }
        override unsafe protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }

    }
}
