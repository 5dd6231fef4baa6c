/*
 * Holds one hotspot's data and connects it to the undo system through the CLIUnDoObject overrides.
 * The data covers a position, a saved camera pose, display text, link strings, actions, an image,
 * and references to a view, an animation and a voice file. For edits, UnDoRecordPrePropertyValues
 * snapshots name and describe, and UnDoCheckChangedPropertyValues keeps only the snapshot entries
 * that now differ. UnDoEditRestore then swaps those stored values with the current ones. Undoing a
 * create or delete calls DeleteHotspot or AddHotspot on the SHotSpotManager passed in as parent,
 * so it changes that manager's list.
 */
using M3DCLI;
using System.Collections.Generic;
using System.Linq;
using UnDoCLI;

namespace MIROVIA.SView.SViewExtension.HotSpot
{
    /// <summary>
    /// 热点类
    /// 用于记录热点对象信息
    /// </summary>
    public class SHotSpot : CLIUnDoObject
    {
        /// <summary>
        /// SHotSpotManager.RegisterHotspotID hands out one more than the largest value of this
        /// property, and GetHotspot(int) matches against it.
        /// </summary>
        public ulong ID { get; set; }

        public float posX { get; set; }
        public float posY { get; set; }
        public float posZ { get; set; }

        public float cameraPositionX { get; set; }
        public float cameraPositionY { get; set; }
        public float cameraPositionZ { get; set; }

        public float cameraRotationX { get; set; }
        public float cameraRotationY { get; set; }
        public float cameraRotationZ { get; set; }
        public float cameraRotationW { get; set; }

        public float cameraZoomX { get; set; }
        public float cameraZoomY { get; set; }
        public float cameraZoomZ { get; set; }

        public int cameraProjectionType { get; set; }


        public string name { get; set; }

        public string type { get; set; }

        public string refs { get; set; }

        public bool isEnable { get; set; }

        /// <summary>
        /// Backing field starts as ""; the getter also turns a stored null back into "", so
        /// describe never reads as null.
        /// </summary>
        private string _describe = "";
        /// <summary>
        /// 当点击热点会出现这段解释
        /// </summary>
        public string describe
        {
            get {

                if (_describe == null)
                {
                    _describe = "";
                }
                return _describe;
                
            }
            set {
                _describe = value;
            }
        }

        public bool isVisible { get; set; }

        public string startPos { get; set; }

        public string endPos { get; set; }

        public SImage hotspotImage { get; set; }

        /// <summary>
        /// SHotSpotManager.GetHotSpotByPart scans these strings for "INS:" entries and takes the
        /// text after the last ':' as a model path.
        /// </summary>
        private List<string> linkStr = new List<string>();

        /// <summary>
        /// SetActionList replaces this reference rather than copying the list, so the caller's list
        /// and this hotspot share later changes.
        /// </summary>
        private List<SHotSpotAction> actionList = new List<SHotSpotAction>();

        public int modelViewID { get; set; }
        public string viewName { get; set; }

        public int AnimationProcessID { get; set; }     
        public int AnimationStepID { get; set; }

      
        public string animationProcessName { get; set; }
        public string animationName { get; set; }


        /// <summary>
        /// Follows the same null-to-empty rule as describe. SHotSpotManager.DeleteHotspot compares
        /// this value across hotspots to decide whether the voice file can be removed.
        /// </summary>
        private string _voiceName = "";

        public string voiceFileName {
            get {

                if (_voiceName == null)
                {
                    _voiceName = "";
                }
                return _voiceName;

            }
            set {
                _voiceName = value;
            }
        }
          

        /// <summary>
        /// Sets only the listed values; camera, view and animation fields keep their defaults.
        /// describe goes through the property, so a null argument reads back as "".
        /// </summary>
        public SHotSpot(ulong id, string name, string refs, string describe,  bool isEnable, bool isVisible, string startPos, string endPos)
        {
            this.ID = id;
            this.name = name;
            this.refs = refs;
            this.describe = describe;        
            this.isEnable = isEnable;
            this.isVisible = isVisible;
            this.startPos = startPos;
            this.endPos = endPos;
        }

        public SHotSpot() { }

        public ulong GetID() { return this.ID; }
        public string GetName() { return this.name; }
        public string GetRef() { return this.refs; }
        public bool IsEnable() { return this.isEnable; }
        public string GetDescribe() { return this.describe; }
        public bool IsVisible() { return this.isVisible; }
        public void SetVisible(bool visible) { this.isVisible = visible; }

        public void SetLinkStr(List<string> linkStr) { this.linkStr = linkStr; }
        public void SetActionList(List<SHotSpotAction> actionList) { this.actionList = actionList; }

        public List<string> GetLinkStr() { return this.linkStr; }
        public List<SHotSpotAction> GetActionList() { return this.actionList; }

        /// <summary>
        /// Neither constructor sets this field, so it stays null until SetRelationShape is called.
        /// </summary>
        SShape relationShape = null;

        public SShape GetRelationShape() { return relationShape; }

        public void SetRelationShape(SShape relationShape) { this.relationShape = relationShape; }

        /// <summary>
        /// 取消编辑
        /// </summary>
        /// <param name="ChangedProperties"></param>
        public override void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties)
        {
            if(ChangedProperties == null)
            {
                return;
            }
            // Swaps rather than overwrites: each tracked entry receives the current value and the
            // property takes the stored one, so a second call with the same dictionary reapplies
            // the edit. Example: stored name "A" and current name "B" leave name "A" and the entry
            // "B". Keys other than name and describe are ignored.
            for(int i = 0; i < ChangedProperties.Count; i++)
            {
                // ElementAt re-enumerates the dictionary on each pass, so assigning existing keys
                // inside this loop does not disturb a running enumerator.
                KeyValuePair<string, string> item = ChangedProperties.ElementAt(i);
                string propertyName = item.Key;
                string propertyValue = item.Value;
                if(propertyName == "name")
                {
                    ChangedProperties[propertyName] = name;
                    name = propertyValue;
                }
                if (propertyName == "describe")
                {
                    ChangedProperties[propertyName] = describe;
                    describe = propertyValue;
                }
            }
        }

        /// <summary>
        /// 取消增加
        /// </summary>
        /// <param name="cliObject"></param>
        /// <param name="cliParentObject"></param>
        public override void UnDoCreateRestore(object cliObject, object cliParentObject)
        {
            // Does nothing unless the arguments are a hotspot and a manager. The manager's delete
            // itself returns early when its file name is null.
            if (cliObject == null || !(cliObject is SHotSpot))
            {
                return;
            }
            if (cliParentObject == null || !(cliParentObject is SHotSpotManager))
            {
                return;
            }
            SHotSpotManager manager = (SHotSpotManager)cliParentObject;
            manager.DeleteHotspot((SHotSpot)cliObject);
        }

        /// <summary>
        /// 取消删除
        /// </summary>
        /// <param name="cliObject"></param>
        /// <param name="cliParentObject"></param>
        public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
            if (cliObject == null || !(cliObject is SHotSpot))
            {
                return;
            }
            if (cliParentObject == null || !(cliParentObject is SHotSpotManager))
            {
                return;
            }
            // The object is appended to the end of the manager's list, not put back at its former
            // position.
            SHotSpotManager manager = (SHotSpotManager)cliParentObject;
            manager.AddHotspot((SHotSpot)cliObject);
        }

        /// <summary>
        /// 记录修改前属性值
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> UnDoRecordPrePropertyValues()
        {
            // Only name and describe are snapshotted, so these are the only edits the undo
            // overrides restore.
            return new Dictionary<string, string>() { { "name", this.name }, { "describe", this.describe } };
        }

        /// <summary>
        /// 检查改变的属性，并返回变化值
        /// </summary>
        /// <param name="prePropertyValues"></param>
        /// <returns></returns>
        public override Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues)
        {
            // Returns null for a null snapshot. Otherwise it returns a possibly empty dictionary
            // holding the old value of each tracked property that now differs, using ordinal
            // string comparison. Example: snapshot name "A" and current name "B" give {name: "A"}.
            if (prePropertyValues == null)
            {
                return null;
            }
            Dictionary<string, string> changedValues = new Dictionary<string, string>();
            foreach(var v in prePropertyValues)
            {
                if (v.Key == "name" && v.Value != this.name)
                {
                    changedValues.Add(v.Key, v.Value);
                }
                if (v.Key == "describe" && v.Value != this.describe)
                {
                    changedValues.Add(v.Key, v.Value);
                }
            }
            return changedValues;
        }
    }
}
