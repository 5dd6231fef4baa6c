/*
 * Passes scene descriptions to the viewer and offers three preset skybox backgrounds as ready JSON
 * text. The presets are written with single quotes. Each property converts its preset to standard
 * double-quoted JSON on first read and caches the result in a static field shared by all
 * instances.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MIROVIA.SView.Base.Loader
{
    public class SceneLoader
    {
        private SViewControl _sViewControl;
        public SceneLoader(SViewControl sViewControl)
        {
            this.SViewControl = sViewControl;
        }

        public SViewControl SViewControl
        {
            get { return _sViewControl; }
            set { _sViewControl = value; }
        }

        /// <summary>
        /// Each preset names a skybox of type 3 and style 1, whose items hold six relative image
        /// paths in one comma-separated string.
        /// </summary>
        private const string _skyBox0 = "{'scene': {'background': {'name':'skybox0','type': 3,'style': 1,'items': {\r\n" +
                    "                    'imageSourceReleative': 'data/pic/skybox0/0.jpg,data/pic/skybox0/1.jpg, " +
                    "data/pic/skybox0/2.jpg,data/pic/skybox0/3.jpg,data/pic/skybox0/4.jpg,data/pic/skybox0/5.jpg " +
                    "'}}}}";

        private const string _skyBox1 = "{'scene': {'background': {'name':'skybox1','type': 3,'style': 1,'items': {\r\n" +
                    "                    'imageSourceReleative': 'data/pic/skybox1/0.jpg,data/pic/skybox1/1.jpg, " +
                    "data/pic/skybox1/2.jpg,data/pic/skybox1/3.jpg,data/pic/skybox1/4.jpg,data/pic/skybox1/5.jpg " +
                    "'}}}}";

        private const string _skyBox2 = "{'scene': {'background': {'name':'skybox2','type': 3,'style': 1,'items': {\r\n" +
                    "                    'imageSourceReleative': 'data/pic/skybox2/0.jpg,data/pic/skybox2/1.jpg, " +
                     "data/pic/skybox2/2.jpg,data/pic/skybox2/3.jpg,data/pic/skybox2/4.jpg,data/pic/skybox2/5.jpg " +
                    "'}}}}";

        private static string skyBox0 = null;

        private static string skyBox1 = null;

        private static string skyBox2 = null;

        public static string SkyBox0 
        {
            get 
            {
                // Built lazily; concurrent first reads may each compute it, and both produce the
                // same text.
                if (skyBox0 == null) 
                {
                    skyBox0 = _skyBox0.Replace("'", "\"");                
                }
                return skyBox0;
            }
        }

        public static string SkyBox1
        {
            get 
            {
                if (skyBox1 == null)
                {
                    skyBox1 = _skyBox1.Replace("'", "\"");
                }
                return skyBox1;
            }
        }

        public static string SkyBox2
        {
            get 
            {
                if (skyBox2 == null)
                {
                    skyBox2 = _skyBox2.Replace("'", "\"");
                }
                return skyBox2;
            }
        }


        /// <summary>
        /// Forwards the text unchanged to the viewer's LoadScene; with no control set, it does
        /// nothing.
        /// </summary>
        public void Load(string sceneInfo) 
        {
            if (this.SViewControl != null)
            {
                this.SViewControl.GetNViewer().LoadScene(sceneInfo);
            }
        }


        public void LoadBackground(string backgroundInfo) 
        {
        
        }
    }
}
