/*
 * Keeps a tree of basic geometry (points, lines, polylines, NURBS curves, scan bodies and nested
 * virtual groups) under a single root group, and mirrors each change into the native
 * CLIGeometryManager built from the viewer. Adding walks the tree to the target group, attaches
 * the node, sets its parent ID, then registers it natively and in the NativeShapeManager cache;
 * removal detaches the node from the tree before unregistering it. Scan bodies also get a pipe
 * built by MakePipe, and those marked for saving go to the ModelManager instead of the native
 * geometry list. Lookups, counts, visibility changes and teardown are recursive walks over
 * GetChildrenList that descend only into children whose type is VIRTUAL_GROUP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Security.Permissions;

namespace MIROVIA.SView.Base.GeometryModel
{
    public class GeometryModelManager
    {
        private SViewControl sviewControl; //SView对象控制类对应的SViewControl类
        private M3DCLI.CLIGeometryManager cliGeoManager; //当前SView对象对应的M3DCLI.CLIGeometryManager类
        /// <summary>
        /// Root of the geometry tree. Its ID is the control's UUID, so an ID lookup for that value
        /// returns the root itself, and a parentId equal to it attaches a node directly to the
        /// root.
        /// </summary>
        private M3DCLI.SGeoGroup geoRoot ;


        /**
         * 构造函数,创建几何管理器及几何根节点
         */
        public GeometryModelManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            cliGeoManager = new M3DCLI.CLIGeometryManager(this.sviewControl.GetNViewer());
            geoRoot = new M3DCLI.SGeoGroup();
            geoRoot.SetID(sviewControl.GetUUID());
            geoRoot.SetName("基本几何");
            // The default name is the Chinese label; a language setting of 1 replaces it with the
            // English one.
            if (SViewDesignerParameters.strLanguage == 1)
            {
                geoRoot.SetName("Basic Geometry");
            }
        }


        ~GeometryModelManager()
        {
            
        }


        public M3DCLI.SGeoGroup GetRoot()
        {
            return geoRoot;
        }


        /**
         * 添加几何数据
         * @param data:几何数据
         **/
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public bool AddGeoDataTreeRoot(Object data)
        {
            // bRet stays true unless building the pipe fails; a scan body that ModelManager
            // already holds is neither re-added nor reported as a failure.
            bool bRet = true;
            if (data is M3DCLI.ScanBody)
            {
                M3DCLI.ScanBody scanBody = (M3DCLI.ScanBody)data;
                // A scan body already held by ModelManager is skipped here, but it is still passed
                // to the shape cache below.
                if (!sviewControl.ModelManager.hasScanBody(scanBody))
                {
                    geoRoot.addChildren(scanBody);
                    scanBody.SetParentID(geoRoot.GetID());
                    // If MakePipe raises an access violation, the body stays in the tree and is
                    // still registered; only the return value reports the failure.
                    try
                    {
                        cliGeoManager.MakePipe(scanBody);
                    }
                    catch (AccessViolationException e)
                    {
                        Console.WriteLine(" 0xC0000005 exception:" + e.ToString());
                        bRet = false;
                    }
                    // Scan bodies marked for saving go into a new scan-body root in the model
                    // tree; all others are registered with the native geometry manager.
                    if (scanBody.GetIsSaveModel())
                    {
                        M3DCLI.SModel model = sviewControl.ModelManager.CreateScanBodyRoot();
                        sviewControl.ModelManager.AddTo(scanBody, model);
                    }
                    else
                    {
                        cliGeoManager.AddScanBody(scanBody);
                    }
                }
                sviewControl.NativeShapeManager.Cache( scanBody,false);
            }
            else if (data is M3DCLI.SBaseGeoData)
            {
                M3DCLI.SBaseGeoData geo = (M3DCLI.SBaseGeoData)data;
                // Groups are inserted just after the existing group children, so groups stay ahead
                // of other shapes; getGroupCount supplies that index.
                if (M3DCLI.ShapeType.VIRTUAL_GROUP == geo.GetType())
                {
                    geoRoot.insertChildren(getGroupCount(geoRoot), data);
                }
                else
                {
                    geoRoot.addChildren(data);
                }
                geo.SetParentID(geoRoot.GetID());
                // AddGeoData registers the shape natively; for a group none of its type branches
                // match, so only its cache call runs.
                AddGeoData((M3DCLI.SBaseGeoData)data);
            }
            return bRet;
        }


        /**
        * 移除几何数据
        * @param data:对应模型树上的某个节点,而非可视化对象
        */
        public void RemoveGeoDataTreeRoot(Object data)
        {
            // SBaseGeoData is tested first, so the ScanBody branch runs only for objects that are
            // not SBaseGeoData.
            if (data is M3DCLI.SBaseGeoData)
            {
                RemoveGeoDataByID(this.geoRoot, ((M3DCLI.SBaseGeoData)data).GetID());
                this.RemoveGeoData((M3DCLI.SBaseGeoData)data);
            }
            else if (data is M3DCLI.ScanBody)
            {
                // Scan bodies are also deleted from ModelManager, which covers those stored there
                // as saved models.
                RemoveGeoDataByID(this.geoRoot, ((M3DCLI.ScanBody)data).GetID());
                sviewControl.ModelManager.Delete(((M3DCLI.ScanBody)data));
                cliGeoManager.RemoveScanBody(((M3DCLI.ScanBody)data));
            }
            // The view is refreshed even when data matched neither type.
            sviewControl.Refresh();
        }
        /// <summary>
        /// Dispatches on the ShapeType returned by the shape's own GetType() to the matching native
        /// add call; other types, groups included, only reach the cache call.
        /// </summary>
        public void AddGeoData(M3DCLI.SBaseGeoData data)
        {
            if (null != cliGeoManager && null != data)
            {
                if (data.GetType() == M3DCLI.ShapeType.SHAPE_POINT)
                {
                    cliGeoManager.AddPoint((M3DCLI.SPoint)data);
                }
                else if (data.GetType() == M3DCLI.ShapeType.CURVE_LINE)
                {
                    cliGeoManager.AddLine((M3DCLI.SLine)data);
                }
                else if (data.GetType() == M3DCLI.ShapeType.CURVE_POLYLINE || data.GetType() == M3DCLI.ShapeType.CURVE_NURBSCURVE)
                {
                    cliGeoManager.AddCurve((M3DCLI.SCurve)data);
                }
                sviewControl.NativeShapeManager.Cache(data, false);
            }
        }

        /// <summary>
        /// The name is applied only when it is non-null, and each new body gets the resource
        /// manager's default material. The body is not placed in the tree; callers pass it to
        /// AddGeoDataTreeRoot or AddGeoDataByID.
        /// </summary>
        public M3DCLI.ScanBody CreateScanBody(string name)
        {
            M3DCLI.ScanBody scanbody = cliGeoManager.CreateScanBody();
            if (name != null)
            {
                scanbody.SetName(name);
            }
            scanbody.SetMaterial(sviewControl.ResourceManager.DefaultMaterial);
            return scanbody;
        }

        /// <summary>
        /// Rebuilds a scan body's pipe after its points or settings change. The attributes let the
        /// catch receive an AccessViolationException raised in native code; such a failure is only
        /// written to the console.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public void UpdateScanBody(M3DCLI.ScanBody scanBody)
        {
            if (null != scanBody && null != cliGeoManager)
            {
                try
                {
                    cliGeoManager.MakePipe(scanBody);
                }
                catch (AccessViolationException e)
                {
                    Console.WriteLine(" 0xC0000005 exception:" + e.ToString());
                }
            }
        }

        /// <summary>
        /// Counterpart of AddGeoData: unregisters points, lines and curves from the native manager
        /// without touching the tree, which callers update first.
        /// </summary>
        public bool RemoveGeoData(M3DCLI.SBaseGeoData data)
        {
            bool ret = false;
            if (null == cliGeoManager || null == data)
            {
                return ret;
            }
            if (data.GetType() == M3DCLI.ShapeType.SHAPE_POINT)
            {
                cliGeoManager.RemovePoint((M3DCLI.SPoint)data);
            }
            else if (data.GetType() == M3DCLI.ShapeType.CURVE_LINE)
            {
                cliGeoManager.RemoveLine((M3DCLI.SLine)data);
            }
            else if (data.GetType() == M3DCLI.ShapeType.CURVE_POLYLINE || data.GetType() == M3DCLI.ShapeType.CURVE_NURBSCURVE)
            {
                cliGeoManager.RemoveCurve((M3DCLI.SCurve)data);
            }
            return ret;
        }
        /// <summary>
        /// Filters only the root's direct children by numeric ShapeType and does not search nested
        /// groups. Example: for types {point} and root children [group containing a point, point],
        /// only the second point is returned.
        /// </summary>
        public List<M3DCLI.SBaseGeoData> GetGeoData(List<int> types)
        {
            List<M3DCLI.SBaseGeoData> results = new List<M3DCLI.SBaseGeoData>();
            ArrayList arrBaseGeoData = geoRoot.GetChildrenList();
            foreach (M3DCLI.SBaseGeoData geoData in arrBaseGeoData)
            {
                if (types.Contains((int)geoData.GetType()) == true)
                {
                    results.Add(geoData);
                }
            }
            return results;
        }
        public List<Object> GetGeoData(int types)
        {
            List<Object> results = new List<Object>();
            GetGeoData(this.geoRoot,ref results,types);
            return results;
        }
        /// <summary>
        /// A child whose type matches is added and not descended into, so asking for VIRTUAL_GROUP
        /// returns only the outermost groups. Non-matching groups are searched recursively; scan
        /// bodies are matched by type but never descended into.
        /// </summary>
        private void GetGeoData(M3DCLI.SGeoGroup group, ref List<Object> list, int types)
        {
            foreach (Object child in group.GetChildrenList())
            {
                if (child is M3DCLI.ScanBody)
                {
                    if (types == (int)((M3DCLI.ScanBody)child).GetType())
                    {
                        list.Add(child);
                    }
                }
                else if (child is M3DCLI.SBaseGeoData)
                {
                    if (types == (int)((M3DCLI.SBaseGeoData)child).GetType())
                    {
                        list.Add(child);
                    }
                    else if (((M3DCLI.SBaseGeoData)child).GetType() == M3DCLI.ShapeType.VIRTUAL_GROUP)
                    {
                        GetGeoData((M3DCLI.SGeoGroup)child, ref list,types);
                    }
                }
            }
        }
        public int getRootChildrenCout(M3DCLI.ShapeType type)
        {
            return getDirChildrenCout(geoRoot,type);
        }
        /// <summary>
        /// Counts only the group's direct children of the given type and ignores anything inside
        /// nested groups. Example: children [group, point, point] with SHAPE_POINT gives 2.
        /// </summary>
        public int getDirChildrenCout(M3DCLI.SGeoGroup group,M3DCLI.ShapeType type)
        {
            int cout = 0;
            foreach (Object child in group.GetChildrenList())
            {
                if (child is M3DCLI.ScanBody)
                {
                    if (((M3DCLI.ScanBody)child).GetType() == type)
                    {
                        cout++;
                    }
                }
                else if (child is M3DCLI.SBaseGeoData)
                {
                    if (((M3DCLI.SBaseGeoData)child).GetType() == type)
                    {
                        cout++;
                    }
                }
            }
            return cout;
        }
        /// <summary>
        /// Moves a node under parentId by detaching it by ID and re-adding it from the root, which
        /// also registers points, lines and curves with the native manager again.
        /// </summary>
        public void MoveTo(ulong parentId, Object data)
        {
            // A group is not moved into itself or into one of its own groups.
            if (data is M3DCLI.SGeoGroup && GetGeoDataByID((M3DCLI.SGeoGroup)data, parentId) != null)
            {
                return;
            }
            // id stays 0 when data is neither a scan body nor SBaseGeoData, and the removal below
            // then looks for ID 0.
            ulong id = 0;
            if (data is M3DCLI.ScanBody)
            {
                id = ((M3DCLI.ScanBody)data).GetID();
            }
            else if (data is M3DCLI.SBaseGeoData)
            {
                id = ((M3DCLI.SBaseGeoData)data).GetID();
            }
            RemoveGeoDataByID(id);
            AddGeoDataByID(geoRoot, parentId, data);
        }
        /// <summary>
        /// Returns a new list of the group's direct children, so callers can change the list
        /// without altering the tree.
        /// </summary>
        public List<Object> GetChildList(M3DCLI.SGeoGroup group)
        {
            List<Object> geoDatas = new List<Object>();
            foreach (Object child in group.GetChildrenList())
            {
                geoDatas.Add(child);
            }
            return geoDatas;
        }
        public object GetGeoDataByID(ulong id)
        {
            return GetGeoDataByID(geoRoot, id);
        }
        /// <summary>
        /// Depth-first search: the group's own ID is checked first, then each direct child in
        /// order, descending into VIRTUAL_GROUP children as they are met. The first match wins, and
        /// null means the ID was not found.
        /// </summary>
        private object GetGeoDataByID(M3DCLI.SGeoGroup group, ulong id)
        {
            object result = null;
            if (id == group.GetID())
            {
                result = group;
            }
            else
            {
                foreach (Object child in group.GetChildrenList())
                {
                    if (child is M3DCLI.ScanBody)
                    {
                        if (id == ((M3DCLI.ScanBody)child).GetID())
                        {
                            result = child;
                            break;
                        }
                    }
                    else if (child is M3DCLI.SBaseGeoData)
                    {
                        M3DCLI.SBaseGeoData data = (M3DCLI.SBaseGeoData)child;
                        if (id == data.GetID())
                        {
                            result = child;
                            break;
                        }
                        else if (M3DCLI.ShapeType.VIRTUAL_GROUP == data.GetType())
                        {
                            result = GetGeoDataByID((M3DCLI.SGeoGroup)child, id);
                            if (result != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }
        public bool AddGeoDataByID(ulong parentId, Object data)
        {
            return AddGeoDataByID(geoRoot, parentId, data);
        }
        /// <summary>
        /// Walks the tree to the group whose ID equals parentId and attaches data there; true means
        /// the node was attached at this level.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private bool AddGeoDataByID(M3DCLI.SGeoGroup parent, ulong parentId, Object data)
        {
            if (null == parent)
            {
                return false;
            }
            if (parentId == parent.GetID())
            {
                // A scan body that ModelManager already holds is skipped but still counts as
                // success. The pipe is built before the body is attached, so a failed MakePipe
                // returns false and leaves the body out of the tree.
                if (data is M3DCLI.ScanBody)
                {
                    if (!sviewControl.ModelManager.hasScanBody((M3DCLI.ScanBody)data))
                    {
                        ((M3DCLI.ScanBody)data).SetParentID(parentId);
                        try
                        {
                            cliGeoManager.MakePipe((M3DCLI.ScanBody)data);
                        }
                        catch (AccessViolationException e)
                        {
                            Console.WriteLine(" 0xC0000005 exception:" + e.ToString());
                            return false;
                        }
                        cliGeoManager.AddScanBody((M3DCLI.ScanBody)data);
                        parent.addChildren(data);
                        sviewControl.NativeShapeManager.Cache((M3DCLI.ScanBody)data, false);
                    }
                }
                else if (data is M3DCLI.SBaseGeoData)
                {
                    M3DCLI.SBaseGeoData geo = (M3DCLI.SBaseGeoData)data;
                    geo.SetParentID(parentId);
                    // Group children go after the existing groups, as in AddGeoDataTreeRoot.
                    if (M3DCLI.ShapeType.VIRTUAL_GROUP == geo.GetType())
                    {
                        parent.insertChildren(getGroupCount(parent), geo);
                    }
                    else
                    {
                        parent.addChildren(data);
                    }
                    this.AddGeoData(geo);
                }
                return true;
            }
            else
            {
                // This group is not the target, so each VIRTUAL_GROUP child is tried in turn.
                foreach (Object child in parent.GetChildrenList())
                {
                    if (child is M3DCLI.SBaseGeoData)
                    {
                        if (((M3DCLI.SBaseGeoData)child).GetType() == M3DCLI.ShapeType.VIRTUAL_GROUP)
                        {
                            this.AddGeoDataByID((M3DCLI.SGeoGroup)child, parentId, data);
                        }
                    }
                }
            }
            return false;
        }
        public bool RemoveGeoDataByID(ulong id)
        {
            return RemoveGeoDataByID(this.geoRoot, id);
        }
        /// <summary>
        /// Looks for id among the direct children, recursing into each group met before the match.
        /// The matching child is removed after the loop, so the children list is not changed while
        /// it is being enumerated. Example: for children [g1, p with id 5] and id 5, g1 is searched
        /// first, then p is removed and true is returned.
        /// </summary>
        private bool RemoveGeoDataByID(M3DCLI.SGeoGroup parent, ulong id)
        {
            bool result = false;
            object objectData = null;
            foreach (Object child in parent.GetChildrenList())
            {
                if (child is M3DCLI.ScanBody)
                {
                    if (id == ((M3DCLI.ScanBody)child).GetID())
                    {
                        objectData = child;
                        break;
                    }
                }
                else if (child is M3DCLI.SBaseGeoData)
                {
                    M3DCLI.SBaseGeoData data = (M3DCLI.SBaseGeoData)child;
                    if (id == data.GetID())
                    {
                        objectData = child;
                        break;
                    }
                    else if (M3DCLI.ShapeType.VIRTUAL_GROUP == data.GetType())
                    {
                        result = RemoveGeoDataByID((M3DCLI.SGeoGroup)child,id) || result;
                    }
                }
            }
            if (objectData != null )
            {
                parent.removeChildren(objectData);
                // Only SBaseGeoData nodes are unregistered here; a removed scan body is left for
                // the caller to delete, as RemoveGeoDataTreeRoot does.
                if (objectData is M3DCLI.SBaseGeoData)
                {
                    RemoveGeoData((M3DCLI.SBaseGeoData)objectData);
                }
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Order matters: the tree is walked to unregister each shape before RemoveAll empties the
        /// root, and then the native manager drops any remaining data.
        /// </summary>
        public void Close()
        {
            RemoveTreeData(geoRoot);
            geoRoot.RemoveAll();
            cliGeoManager.RemoveAllData();
        }
        /// <summary>
        /// A group's contents are unregistered depth-first before the group itself; SBaseGeoData is
        /// checked before ScanBody.
        /// </summary>
        private void RemoveTreeData(M3DCLI.SGeoGroup group)
        {
            ArrayList childs = group.GetChildrenList();
            for (int i = 0; i < childs.Count; i++)
            {
                if (childs[i] is M3DCLI.SBaseGeoData)
                {
                    M3DCLI.SBaseGeoData data = (M3DCLI.SBaseGeoData)(childs[i]);
                    if (M3DCLI.ShapeType.VIRTUAL_GROUP == data.GetType())
                    {
                        this.RemoveTreeData((M3DCLI.SGeoGroup)data);
                    }
                    this.RemoveGeoData(data);
                }
                else if (childs[i] is M3DCLI.ScanBody)
                {
                    cliGeoManager.RemoveScanBody((M3DCLI.ScanBody)childs[i]);
                }
            }
        }
        public void SetGeoDataVisible(bool visible)
        {
            SetGeoDataVisible(geoRoot,visible);
        }

        public void SetScanbodyVisiBle(bool visible)
        {
            SetScanBodyVisible(geoRoot, visible);
        }

        /// <summary>
        /// Sets the visibility of points, lines and curves in all nested groups and leaves scan
        /// bodies unchanged.
        /// </summary>
        private void SetGeoDataVisible(M3DCLI.SGeoGroup group, bool visible)
        {
            foreach (Object child in group.GetChildrenList())
            {
                if (child is M3DCLI.SBaseGeoData)
                {
                    M3DCLI.SBaseGeoData data = (M3DCLI.SBaseGeoData)child;
                    if (M3DCLI.ShapeType.VIRTUAL_GROUP == data.GetType())
                    {
                        this.SetGeoDataVisible((M3DCLI.SGeoGroup)child, visible);
                    }
                    if (data.GetType() == M3DCLI.ShapeType.SHAPE_POINT)
                    {
                        ((M3DCLI.SPoint)data).SetVisible(visible);
                    }
                    else if (M3DCLI.ShapeType.CURVE_LINE == data.GetType())
                    {
                        ((M3DCLI.SLine)data).SetVisible(visible);
                    }
                    else if (M3DCLI.ShapeType.CURVE_POLYLINE == data.GetType() || M3DCLI.ShapeType.CURVE_NURBSCURVE == data.GetType())
                    {
                        ((M3DCLI.SCurve)data).SetVisible(visible);
                    }
                }
            }
        }
        /// <summary>
        /// Changes only scan bodies, at any depth; other shapes keep their visibility.
        /// </summary>
        private void SetScanBodyVisible(M3DCLI.SGeoGroup group, bool visible)
        {
            foreach (Object child in group.GetChildrenList())
            {
                if (child is M3DCLI.SBaseGeoData)
                {
                    M3DCLI.SBaseGeoData data = (M3DCLI.SBaseGeoData)child;
                    if (M3DCLI.ShapeType.VIRTUAL_GROUP == data.GetType())
                    {
                        this.SetScanBodyVisible((M3DCLI.SGeoGroup)child, visible);
                    }
                }
                else if (child is M3DCLI.ScanBody)
                {
                    ((M3DCLI.ScanBody)child).SetVisible(visible);
                }
            }
        }
        /// <summary>
        /// Returns the index just after the last VIRTUAL_GROUP child, which is where new groups are
        /// inserted. Example: [group, group, point] gives 2 and [point, group, line] gives 2; with
        /// no groups the result is 0, so a new group goes first.
        /// </summary>
        public int getGroupCount(M3DCLI.SGeoGroup group)
        {
            int count = 0;
            ArrayList childs = group.GetChildrenList();
            for (int i = 0; i < childs.Count; i++)
            {
                if (childs[i] is M3DCLI.SBaseGeoData)
                {
                    if (((M3DCLI.SBaseGeoData)childs[i]).GetType() == M3DCLI.ShapeType.VIRTUAL_GROUP)
                    {
                        count = i + 1;
                    }
                }
            }
            return count;
        }
    }
}
