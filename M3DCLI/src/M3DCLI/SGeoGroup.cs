/*
 * A folder of the geometry tree (shape type VIRTUAL_GROUP): it has no native object and only holds
 * its children (geometry, scanned bodies, other groups) in order.
 */
using System.Collections;

namespace M3DCLI
{
    public partial class SGeoGroup : SBaseGeoData
    {
        private ArrayList m_children = new ArrayList();

        /// <summary>
        /// Kind of folder the geometry tree shows ("BaseGeoGroup" for a group the user made).
        /// </summary>
        public override string Mark { get; set; } = "BaseGeoGroup";

        public SGeoGroup()
        {
            m_type = ShapeType.VIRTUAL_GROUP;
        }

        /// <summary>
        /// The live list of children.
        /// </summary>
        public ArrayList GetChildrenList()
        {
            return m_children;
        }

        public override ArrayList GetChildren()
        {
            return m_children;
        }

        public void addChildren(object child)
        {
            if (child != null)
            {
                m_children.Add(child);
            }
        }

        public void insertChildren(int index, object child)
        {
            if (child != null)
            {
                if (index < 0 || index > m_children.Count)
                {
                    index = m_children.Count;
                }
                m_children.Insert(index, child);
            }
        }

        public void removeChildren(object child)
        {
            m_children.Remove(child);
        }

        public void RemoveAll()
        {
            m_children.Clear();
        }
    }
}
