/*
 * Keeps the in-memory hotspot list for one SVLX file. The list is filled from XML through
 * SHotSpotReader and changed by add, delete and undo calls from SHotSpot. Lookups by name, image,
 * ID or model path scan the list in order and return the first match. Deleting raises deleteEvent
 * with the hotspot's name and cleans up a resource folder, whose path is the SVLX path minus its
 * extension plus "_hotspotres".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using M3DCLI;

namespace MIROVIA.SView.SViewExtension.HotSpot
{
    /// <summary>
    /// 热点管理类
    /// </summary>
    public class SHotSpotManager
    {
        private SHotSpotReader reader;
        /// <summary>
        /// Shared by SVLXFileName and DeleteHotspot(SHotSpot); while it is null, that delete does
        /// nothing at all.
        /// </summary>
        private string fileName;

        public event DeleteHotspotHandler deleteEvent;
        /// <summary>
        /// 设置存储要生成的svlx文件名，用于写文件路径时替换
        /// </summary>
        public string SVLXFileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        private List<SHotSpot> hotSpots = new List<SHotSpot>();

        /// <summary>
        /// 热点管理类构造函数
        /// </summary>
        /// <param name="fileName">svlx文件名</param>
        public SHotSpotManager(string fileName)
        {
            this.fileName = fileName;
            reader = new SHotSpotReader();
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="xmlData"></param>
        public void readFile(String xmlData)
        {
            // Appends the reader's list instead of replacing hotSpots, so hotspots already held
            // remain.
            reader.ReadHotSpotXml(xmlData);
            hotSpots.AddRange(reader.hotSpotList);
        }

        /// <summary>
        /// 注册热点
        /// </summary>
        public ulong RegisterHotspotID()
        {
            // Returns one more than the largest ID held, or 1 for an empty list; IDs 1, 5 and 3
            // give 6. Gaps are not reused, and nothing is reserved until a hotspot with that ID is
            // added.
            ulong result = 1;
            foreach (var item in hotSpots)
            {
                if (item.GetID() >= result)
                {
                    result = item.GetID() + 1;
                }
            }
            return result;
        }
        
        /// <summary>
        /// 展示物体的热点
        /// </summary>
        /// <param name="shpeId"></param>
        /// <returns></returns>
        public List<SHotSpot> ShowHotSpotOnPart(int shpeId)
        {
            return null;
        }

        /// <summary>
        /// 通过路径查找到相关的热点
        /// </summary>
        /// <param name="modelPath"></param>
        /// <returns></returns>
        public List<SHotSpot> GetHotSpotByPart(string modelPath)
        {
            List<SHotSpot> hotspots = new List<SHotSpot>();
            foreach (var hotspot in GetAllHotSpotList())
            {

                foreach (var action in hotspot.GetLinkStr())
                {

                    // For "INS:root/partA", only "root/partA" is compared with modelPath, so a
                    // modelPath containing ':' never matches. The Contains check keeps a hotspot
                    // with several matching links from being listed twice.
                    if (action.Contains("INS:"))
                    {
                        string path = action.Substring(action.LastIndexOf(":") + 1);
                        if (modelPath.Equals(path) && !hotspots.Contains(hotspot))
                        {
                            hotspots.Add(hotspot);

                        }
                    }

                }
            }
            return hotspots;
        }


        /// <summary>
        /// 获取所有热点集合
        /// </summary>
        /// <returns></returns>
        public List<SHotSpot> GetAllHotSpotList()
        {
            // Returns the live list, so callers that change it change the manager's state
            // directly.
            return hotSpots;
        }

        /// <summary>
        /// 清空所有热点
        /// </summary>
        public void ClearData(string filePath)
        {
            hotSpots.Clear();
            if (filePath == null || filePath == "")
            {
                return;
            }
            // filePath must contain a '.', otherwise Substring gets length -1 and throws.
            // D:\m\car.svlx maps to D:\m\car_hotspotres, which is deleted with all its contents.
            // The list is cleared first, so it stays empty even if this step fails.
            string annoPath = filePath.Substring(0, filePath.LastIndexOf('.')) + "_hotspotres";
            DeleteDirectory(annoPath);
        }

        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="srcPath"></param>
        private void DeleteDirectory(string srcPath)
        {
            if (!Directory.Exists(srcPath))
            {
                return;
            }
            try
            {
                Directory.Delete(srcPath, true); //true:递归删除包含了其他子目录，false:表示只删除当前目录包含的子文件
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 增加热点
        /// </summary>
        /// <param name="hotspot"></param>
        public void AddHotspot(SHotSpot hotspot)
        {
            hotSpots.Add(hotspot);
        }

        /// <summary>
        /// 删除热点
        /// </summary>
        /// <param name="hotspot"></param>
        public void DeleteHotspot(SHotSpot hotspot)
        {
            if (fileName == null)
            {
                return;
            }
            else
            {
                // Fires with the name before removal, even when the hotspot is not in the list.
                deleteEvent?.Invoke(hotspot.GetName());
            }


            this.hotSpots.Remove(hotspot);
            string annoPath = fileName.Substring(0, fileName.LastIndexOf('.')) + "_hotspotres";

            // When no hotspots remain, the whole resource folder goes, voice files included, and
            // the per-file check below is skipped.
            if(this.hotSpots.Count <= 0)
            {
                DeleteDirectory(annoPath);
                return;
            }

            string annoFile = hotspot.voiceFileName;
            bool hotspotIsUsed = false;
            // Hotspots can share a voice file, so it is deleted only when no remaining hotspot
            // names the same file. This hotspot is already removed, so the loop sees only the
            // others.
            foreach (SHotSpot h in hotSpots.ToArray())
            {
                if ((h != hotspot) && (h.voiceFileName == annoFile))
                {
                    hotspotIsUsed = true;
                    break;
                }
            }

            if (!hotspotIsUsed)
            {
                annoPath = annoPath + "\\";
                annoPath = annoPath + annoFile;
                if (File.Exists(annoPath))
                {
                    File.Delete(annoPath);
                }
            }

        }


        /// <summary>
        /// 通过热点名称删除热点
        /// </summary>
        /// <param name="hotspotName"></param>
        public void DeleteHotspot(String hotspotName)
        {
            // Raises the event before searching, so listeners get the name even if no hotspot has
            // it. The break right after Remove stops the foreach from continuing over the changed
            // list, so only the first match is removed. Unlike the other overload, this one
            // deletes no resource files.
            deleteEvent?.Invoke(hotspotName);
            
            foreach (SHotSpot hotspot in hotSpots)
            {
                if (hotspot.name == hotspotName)
                {
                    hotSpots.Remove(hotspot);
                    hotspot.hotspotImage.Clear();

                    break;
                }
            }
        }

        /// <summary>
        /// 通过热点名称获得热点
        /// </summary>
        /// <param name="hotspotName"></param>
        public SHotSpot GetHotspot(String hotspotName)
        {
            foreach (SHotSpot hotspot in hotSpots)
            {
                if (hotspot.name == hotspotName)
                {
                    return hotspot;
                }
            }

            return null;
        }

        /// <summary>
        /// 通过image获得热点
        /// </summary>
        /// <param name="image"></param>
        public SHotSpot GetHotspot(SImage image)
        {
            foreach (SHotSpot hotspot in hotSpots)
            {
                if (hotspot.hotspotImage == image)
                {
                    return hotspot;
                }
            }

            return null;
        }

        /// <summary>
        /// 通过ID获得热点
        /// </summary>
        /// <param name="id"></param>
        public SHotSpot GetHotspot(int id)
        {
            foreach (SHotSpot hotspot in hotSpots)
            {
                // The id is cast to ulong, so a negative id wraps around: -1 becomes
                // 18446744073709551615.
                if (hotspot.ID == (ulong)id)
                {
                    return hotspot;
                }
            }

            return null;
        }
    }
}
