/*
 * Holds the viewer and shape type that a shape is tied to, with plain getters and setters.
 */
using std;

namespace M3DCLI
{
    public class SViewShape
    {
        public Viewer GetView()
        {
            return this.m_viewer;
        }

        public void SetView(Viewer viewer)
        {
            this.m_viewer = viewer;
        }

        public void SetType(ShapeType shapeType)
        {
            this.m_type = shapeType;
        }

        /// <summary>
        /// This hides object.GetType, so it returns ShapeType only through a reference typed as
        /// SViewShape; through object it still returns System.Type.
        /// </summary>
        public ShapeType GetType()
        {
            return this.m_type;
        }

        protected ShapeType m_type;

        protected Viewer m_viewer;
    }
}
