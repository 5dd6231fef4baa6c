extern alias M3DNative;

using System;
using System.IO;
using System.Text;
using Ionic.Zip;
using M3DCLI;

namespace SView.Tests.SViewExtension
{
    /// <summary>
    /// A temporary folder holding a fresh .svlx (a zip with only the model entry), as the program's
    /// SVLX writer leaves it before the document extensions are added.
    /// </summary>
    public class SvlxFixture : IDisposable
    {
        public readonly string Folder;
        public readonly string Svlx;

        public SvlxFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "sviewext-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Svlx = Path.Combine(Folder, "model.svlx");
            using (ZipFile zip = new ZipFile(Encoding.UTF8))
            {
                zip.AddEntry("model.svl", "svl");
                zip.Save(Svlx);
            }
        }

        /// <summary>Names of the entries in the .svlx.</summary>
        public string[] Entries()
        {
            using (ZipFile zip = new ZipFile(Svlx, Encoding.UTF8))
            {
                string[] names = new string[zip.Count];
                int i = 0;
                foreach (ZipEntry e in zip.Entries) names[i++] = e.FileName;
                return names;
            }
        }

        /// <summary>
        /// A model wrapper over a native model as the engine loads it (SVL id, engine id, name).
        /// The native struct must outlive the wrapper's use.
        /// </summary>
        public static unsafe SModel Model(M3DNative::M3D.Model* native, int svlId, ulong id, string name)
        {
            native->m_iSVLId = svlId;
            native->m_uID = id;
            SModel model = new SModel(native);
            model.SetName(name);
            return model;
        }

        public void Dispose()
        {
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
