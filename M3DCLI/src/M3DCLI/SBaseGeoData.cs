/*
 * Base of the basic geometry the user draws (points, lines, curves) and of the groups that hold
 * them in the geometry tree. It keeps the node's id, name, parent id and shape type; the shape
 * members a node without its own native object cannot answer give nothing, false or null. SPoint,
 * SLine and SCurve override the drawing members to reach their native objects.
 */
using System.Collections;
using SyriNex;

namespace M3DCLI
{
    public partial class SBaseGeoData : SShape
    {
        public enum SPoint_Style
        {
            Point = 0
        }

        protected ShapeType m_type;

        protected ulong m_ID;

        protected string m_name;

        protected ulong m_parentID;

        /// <summary>
        /// Kind of node the geometry tree shows ("BaseGeoData" for drawn geometry; a group has its own).
        /// </summary>
        public virtual string Mark { get; set; } = "BaseGeoData";

        /// <summary>
        /// Whether the node starts expanded in the geometry tree.
        /// </summary>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Hides object.GetType like SViewShape.GetType: through an SBaseGeoData reference it gives
        /// the shape type.
        /// </summary>
        public new ShapeType GetType()
        {
            return m_type;
        }

        public virtual ulong GetID()
        {
            return m_ID;
        }

        public virtual void SetID(ulong id)
        {
            m_ID = id;
        }

        public virtual string GetName()
        {
            return m_name;
        }

        public virtual void SetName(string name)
        {
            m_name = name;
        }

        public ulong GetParentID()
        {
            return m_parentID;
        }

        public void SetParentID(ulong parentID)
        {
            m_parentID = parentID;
        }

        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        public virtual bool Visible()
        {
            return false;
        }

        public virtual void SetVisible(bool visible)
        {
        }

        public virtual Color GetColor()
        {
            return null;
        }

        public virtual void SetColor(Color color)
        {
        }

        public virtual void SetAlpha(float alpha)
        {
        }

        public virtual void ResetAlpha()
        {
        }

        public virtual void RestoreColor()
        {
        }

        public virtual void RestoreAlpha()
        {
        }

        public virtual void Restore()
        {
        }

        public virtual void SetSelected(bool selected)
        {
        }

        public virtual bool IsSelected()
        {
            return false;
        }

        public virtual bool Clear()
        {
            return false;
        }

        public virtual ArrayList GetChildren()
        {
            return null;
        }

        public virtual string GetSVLPath()
        {
            return null;
        }

        public virtual int GetSVLId()
        {
            return -1;
        }
    }
}
