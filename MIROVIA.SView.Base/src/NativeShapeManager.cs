/*
 * Keeps two lookup tables for native shapes: one keyed by shape ID, and one keyed by a model's
 * name cut at its first dot, where each name maps to the list of models that share it. Cache walks
 * a model tree and adds each model; when SViewParameters.UseBodyObject is set, it also adds each
 * model's bodies with their faces and edges. UnCache walks the tree the same way to take entries
 * out. The name table is filled and emptied alongside only while the control's parameters have
 * IsSaveModelName set, so that flag should stay the same between caching and uncaching a tree.
 * GetShape and GetShapeByName read these tables, while GetShapeByNameFuzzy searches the control's
 * live model tree instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using M3DCLI;

namespace MIROVIA.SView.Base
{
    public class NativeShapeManager
    {
        /// <summary>
        /// Owning control; it supplies the IsSaveModelName parameter and the top model that
        /// GetShapeByNameFuzzy searches.
        /// </summary>
        private SViewControl sviewControl;

        /// <summary>
        /// Maps ID to shape. Every method reaches it through the NativeShapeCache property, so
        /// assigning a new dictionary through the setter swaps the table for all of them.
        /// </summary>
        private Dictionary<ulong, M3DCLI.SShape> _nativeShapeCache = new Dictionary<ulong, SShape>();
        /// <summary>
        /// Maps a name pattern (the text before the first dot) to all models carrying it. One key
        /// can hold several models, e.g. "bolt.1" and "bolt.2" both land under "bolt".
        /// </summary>
        private Dictionary<string, List<M3DCLI.SShape>> _nativeShapeCacheName = new Dictionary<string, List<M3DCLI.SShape>>();
        public NativeShapeManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
        }
        /// <summary>
        /// The first shape cached under an ID wins; a later shape with the same ID is ignored
        /// rather than replacing it.
        /// </summary>
        private void CacheSingle(M3DCLI.SShape shape)
        {
            if (!NativeShapeCache.ContainsKey(shape.GetID()))
            {
                NativeShapeCache.Add(shape.GetID(), shape);
            }
        }
        /// <summary>
        /// The model goes into the name table only when it is newly added by ID, so caching the
        /// same model twice does not list it twice by name. The body loop runs even when the model
        /// was already cached, but a body's faces and edges are added only when that body itself is
        /// new.
        /// </summary>
        private void CacheSingle(SModel model)
        {
            if (model != null)
            {
                if (!NativeShapeCache.ContainsKey(model.GetID()))
                {
                    NativeShapeCache.Add(model.GetID(), (SShape)model);
                    if (sviewControl.GetParameters().IsSaveModelName)
                    {
                        SaveModelByModelNam(model);
                    }
                }
                if (SViewParameters.UseBodyObject && model.GetBodies() != null)
                {
                    foreach (SBody body in model.GetBodies())
                    {
                        if (!NativeShapeCache.ContainsKey(body.GetID()))
                        {
                            NativeShapeCache.Add(body.GetID(), (SShape)body);
                            if (body.GetFaces() != null)
                            {
                                foreach (SFace face in body.GetFaces())
                                {
                                    if (!NativeShapeCache.ContainsKey(face.GetID()))
                                    {
                                        NativeShapeCache.Add(face.GetID(), (SShape)face);
                                    }
                                }
                            }
                            if (body.GetEdges() != null)
                            {
                                foreach (SEdge edge in body.GetEdges())
                                {
                                    if (!NativeShapeCache.ContainsKey(edge.GetID()))
                                    {
                                        NativeShapeCache.Add(edge.GetID(), (SShape)edge);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// With resub true (the default) the whole subtree is cached depth-first, parent before
        /// children; with false only this model and its bodies are cached. Null is ignored. The
        /// SModel-typed variable makes the model overload of CacheSingle run, while other shapes
        /// are cast to SShape so the plain overload runs.
        /// </summary>
        public void Cache(M3DCLI.SShape shape, bool resub = true)
        {
            if (shape != null)
            {
                if (shape is M3DCLI.SModel)
                {
                    M3DCLI.SModel sModel = shape as M3DCLI.SModel;
                    CacheSingle(sModel);
                    if (resub && sModel.GetChildren() != null)
                    {
                        foreach (SModel child in sModel.GetChildren())
                        {
                            Cache(child, resub);
                        }
                    }
                }
                else
                {
                    CacheSingle((M3DCLI.SShape)shape);
                }
            }
        }

        /// <summary>
        /// Removes only this one ID; null is ignored.
        /// </summary>
        private void UnCacheSingle(SShape shape)
        {
            if (shape != null)
            {
                if (NativeShapeCache.ContainsKey(shape.GetID()))
                {
                    NativeShapeCache.Remove(shape.GetID());
                }
            }
        }
        /// <summary>
        /// Nothing happens unless the model's own ID is cached. Bodies, faces and edges are removed
        /// without checks, since Dictionary.Remove on an absent key just returns false.
        /// </summary>
        private void UnCacheSingle(SModel model)
        {
            if (model != null)
            {
                if (NativeShapeCache.ContainsKey(model.GetID()))
                {
                    NativeShapeCache.Remove(model.GetID());
                    if (SViewParameters.UseBodyObject && model.GetBodies() != null)
                    {
                        foreach (SBody body in model.GetBodies())
                        {
                            NativeShapeCache.Remove(body.GetID());
                            if (body.GetFaces() != null)
                            {
                                foreach (SFace face in body.GetFaces())
                                {
                                    NativeShapeCache.Remove(face.GetID());
                                }
                            }
                            if (body.GetEdges() != null)
                            {
                                foreach (SEdge edge in body.GetEdges())
                                {
                                    NativeShapeCache.Remove(edge.GetID());
                                }
                            }
                        }
                    }
                    if (sviewControl.GetParameters().IsSaveModelName)
                    {
                        UnSaveModelByModelNam(model);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Cache, except that children are visited only if the model itself was cached, so
        /// an uncached parent shields its whole subtree. Any other shape, including null, falls
        /// through to the single-shape overload.
        /// </summary>
        public void UnCache(M3DCLI.SShape shape, bool resub = true)
        {
            if (shape is M3DCLI.SModel)
            {
                M3DCLI.SModel sModel = shape as M3DCLI.SModel;
                if (sModel != null && NativeShapeCache.ContainsKey(sModel.GetID()))
                {
                    UnCacheSingle(sModel);
                    if (sModel.GetChildren() != null && resub)
                    {
                        foreach (SModel child in sModel.GetChildren())
                        {
                            UnCache(child, resub);
                        }
                    }
                }
            }
            else
            {
                UnCacheSingle((M3DCLI.SShape)shape);
            }
        }
        /// <summary>
        /// Empties both tables but keeps the same dictionary instances.
        /// </summary>
        public void Clear()
        {
            NativeShapeCache.Clear();
            NativeShapeCacheName.Clear();
        }
        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public SShape GetShape(ulong id)
        {
            if (NativeShapeCache.ContainsKey(id))
            {
                return NativeShapeCache[id];
            }
            return null;
        }
        /// <summary>
        /// The name is reduced to its pattern first, so "gear.3" finds the list stored under
        /// "gear". The list returned is the one held in the table, so changing it changes the
        /// cache; null means no match.
        /// </summary>
        public List<SShape> GetShapeByName(string name)
        {
            name = GetPatterName(name);
            if (NativeShapeCacheName.ContainsKey(name))
            {
                return NativeShapeCacheName[name];
            }
            return null;
        }

        /// <summary>
        /// Searches from the control's top model rather than the name table, so it works even while
        /// names are not being saved. Returns null instead of an empty list when nothing matches or
        /// the name is empty.
        /// </summary>
        public List<SShape> GetShapeByNameFuzzy(string name)
        {
            List<SShape> list = new List<SShape>();
            if (!string.IsNullOrEmpty(name))
            {
                SearchModelByFuzzyName(sviewControl.GetTopModel(), list, name);
            }
            if (list.Count == 0)
            {
                list = null;
            }
            return list;
        }

        /// <summary>
        /// Matches a case-insensitive substring of each model name. A matching model is added and
        /// its children are not searched: for "arm", a match on "Arm" hides a child named
        /// "arm_pin". A non-matching model passes the search down to its children.
        /// </summary>
        private void SearchModelByFuzzyName(SModel model, List<SShape> shapes, string name)
        {
            if (model != null)
            {
                if (model.GetName() != null && model.GetName().ToLower().Contains(name.ToLower()))
                {
                    shapes.Add(model);
                }
                else if (model.GetChildren() != null)
                {
                    foreach (SModel child in model.GetChildren())
                    {
                        SearchModelByFuzzyName(child, shapes, name);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the text before the first dot: "axle.2.prt" becomes "axle". A name without a dot
        /// is returned unchanged.
        /// </summary>
        private string GetPatterName(string name)
        {
            if (name.Contains("."))
            {
                name = name.Substring(0, name.IndexOf('.'));
            }
            return name;
        }
        /// <summary>
        /// Stores the shape under a caller-chosen key that need not equal its ID. An existing key
        /// is left untouched and null shapes are ignored.
        /// </summary>
        public void AddShape(ulong key, SShape s)
        {
            if (s != null)
            {
                if (!NativeShapeCache.ContainsKey(key))
                {
                    NativeShapeCache.Add(key, s);
                }
            }
        }
        /// <summary>
        /// Unlike name caching, the key is used exactly as given, not cut at a dot, and the same
        /// shape can be appended more than once.
        /// </summary>
        public void AddShapeByName(string key, SShape s)
        {
            if (s != null)
            {
                List<SShape> list;
                if (!NativeShapeCacheName.TryGetValue(key, out list))
                {
                    list = new List<SShape>();
                }
                list.Add(s);
                NativeShapeCacheName[key] = list;
            }
        }
        public void RemoveShape(ulong key)
        {
            NativeShapeCache.Remove(key);
        }
        /// <summary>
        /// Drops the key together with its whole list of shapes.
        /// </summary>
        public void RemoveShapeByName(string key)
        {
            NativeShapeCacheName.Remove(key);
        }
        /// <summary>
        /// Null or empty names are skipped. A new pattern gets a one-item list; an existing pattern
        /// gets the model appended.
        /// </summary>
        private void SaveModelByModelNam(SModel model)
        {
            string str = model.GetName();
            if (!string.IsNullOrEmpty(str))
            {
                str = GetPatterName(str);
                if (!NativeShapeCacheName.ContainsKey(str))
                {
                    List<SShape> value = new List<SShape>
                    {
                        model
                    };
                    NativeShapeCacheName.Add(str, value);
                }
                else if (NativeShapeCacheName.ContainsKey(str))
                {
                    NativeShapeCacheName[str].Add(model);
                }
            }
        }
        /// <summary>
        /// Removes every entry in the list with this model's ID, then drops the key once its list
        /// is empty, so GetShapeByName returns null rather than an empty list.
        /// </summary>
        private void UnSaveModelByModelNam(SModel model)
        {
            string patterName = model.GetName();
            if (string.IsNullOrEmpty(patterName))
            {
                return;
            }
            patterName = GetPatterName(patterName);
            if (NativeShapeCacheName.ContainsKey(patterName))
            {
                List<SShape> list = NativeShapeCacheName[patterName];
                list.RemoveAll(s => s.GetID() == model.GetID());
                if (list.Count == 0)
                {
                    NativeShapeCacheName.Remove(patterName);
                }
            }
        }

        /// <summary>
        /// Overload that always uncaches the whole subtree.
        /// </summary>
        public void UnCache(SModel model)
        {
            UnCache(model, true);
        }

        public Dictionary<ulong, M3DCLI.SShape> NativeShapeCache
        {
            get
            {
                return _nativeShapeCache;
            }
            set
            {
                _nativeShapeCache = value;
            }
        }
        public Dictionary<string, List<SShape>> NativeShapeCacheName
        {
            get
            {
                return _nativeShapeCacheName;
            }
            set
            {
                _nativeShapeCacheName = value;
            }
        }
    }
}
