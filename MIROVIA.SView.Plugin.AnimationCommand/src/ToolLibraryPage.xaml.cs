/*
 * Lets the user pick a machining tool and one of its model types from a gallery built out of XML
 * config files under the program's data\Tools folder. The constructor reads a language-dependent
 * top-level file into a two-level tree: a "Tool" root with one child per category. Choosing a
 * category reads that category folder's own config and fills the gallery through the shared static
 * ImageInfo.Images collection. Choosing an image scans the tool's folder for .svl/.svlx files,
 * whose name suffixes become model types. Next stores the tool folder and chosen type in public
 * fields before raising resultEvent with OK, so handlers can read them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.IO;
using System.Xml;
using System.Windows.Forms;

using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// ToolLibraryPage.xaml 的交互逻辑
    /// </summary>
    public partial class ToolLibraryPage : Window
    {
        // 结果响应
        public event PassResultHandler resultEvent;
        // 选择工具图元的路径
        public string _selectToolPath = "";
        // 模型类型
        public string _modelType = "";
        // 模型类型列表
        public List<string> _toolTypeList = new List<string>();

        public ToolLibraryPage()
        {
            InitializeComponent();

            InitToolsContent();
        }

        /// <summary>
        /// 初始化工具库树
        /// </summary>
        private void InitToolsContent()
        {
            // 获取配置文件目录
            string strConfigFile = System.Windows.Forms.Application.StartupPath;
            // GetToolsValue appends the config file name to this folder path, so no trailing
            // separator is added here.
            strConfigFile += "\\data\\Tools";

            // 获取工具定义的Key-Value集合
            List<string> nameList = new List<string>();
            List<string> valueList = new List<string>();
            // False when the config file is missing, unreadable or has no usable entry, leaving
            // the tree and gallery empty.
            if (!GetToolsValue(strConfigFile, ref nameList, ref valueList))
            {
                return;
            }
            // Both lists are filled in pairs by GetToolsValue, so entry i of each describes the
            // same category.
            if (nameList.Count != valueList.Count)
            {
                return;
            }

            // 从1开始标记
            int nNextId = 1;
            // 树Id集合，先将根节点保存到第一个树
            List<ItemTreeData> treeList = new List<ItemTreeData>();
            // 保存根节点，父为0，1开始计数
            ItemTreeData treeData = new ItemTreeData();
            treeData.itemName = "Tool";
            treeData.itemValue = ControlResource.FindString("Tool");
            // The root takes id 1 and the categories take 2, 3, … in file order; parent 0 marks
            // the top level that GetTrees(0, …) looks for.
            treeData.itemId = nNextId++;
            treeData.parentId = 0;
            treeData.IsExpanded = true;
            treeData.IsSelected = false;
            treeList.Add(treeData);

            // 保存配置文件中定义的树分支
            for (int i = 0; i < nameList.Count; i++)
            {
                ItemTreeData categoryData = new ItemTreeData();
                categoryData.itemName = nameList[i];
                categoryData.itemValue = valueList[i];
                categoryData.itemId = nNextId++;
                // Every category hangs directly under the root, giving a tree exactly two levels
                // deep.
                categoryData.parentId = 1;
                if (i == 0)
                {
                    // Only the first category is marked selected, matching the gallery loaded for
                    // nameList[0] below.
                    categoryData.IsSelected = true;
                }
                else
                {
                    categoryData.IsSelected = false;
                }
                treeList.Add(categoryData);
            }

            // 指定树关联的数据源和树分支
            toolTree.ItemsSource = GetTrees(0, treeList);

            // 加载第1分支的工具图库
            if (nameList.Count() > 0)
            {
                // Loads the first category's gallery straight away so the page does not open
                // empty.
                ShowToolsPic(nameList[0]);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// 从Tool.cfg文件中获取工具定义的Key-Value集合
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        private bool GetToolsValue(string strPath, ref List<string> nameList, ref List<string> valueList)
        {
            bool bRet = false;
            string strCfgFile = strPath;

            // 根据程序使用语言类型，加载不同的配置文件
            if (SViewDesignerParameters.strLanguage == 0)
            {
                // strLanguage 0 picks Tool.cfg and any other value Tool-ENG.cfg; the same choice
                // applies to the per-category files, since ShowToolsPic calls this method too.
                strCfgFile += "\\Tool.cfg";
            }
            else
            {
                strCfgFile += "\\Tool-ENG.cfg";
            }
            
            if (!File.Exists(strCfgFile))
            {
                return bRet;
            }

            // 加载树属性配置文件
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(strCfgFile);
                XmlElement xmlRoot = doc.DocumentElement;
                if (null == xmlRoot)
                {
                    return bRet;
                }
                // Entries are read only from the first child of the document element; the root's
                // other children are ignored.
                XmlNode toolsNode = xmlRoot.FirstChild;
                if (null == toolsNode)
                {
                    return bRet;
                }
                XmlNode toolNode = toolsNode.FirstChild;

                while (null != toolNode)
                {
                    // Comments, whitespace and other non-element nodes are stepped over.
                    if (toolNode.NodeType != XmlNodeType.Element)
                    {
                        toolNode = toolNode.NextSibling;
                        continue;
                    }
                    string strName = toolNode.Attributes["Name"]?.Value;
                    string strValue = toolNode.Attributes["Value"]?.Value;
                    // Entries lacking either the Name or the Value attribute are skipped rather
                    // than ending the scan.
                    if (strName == null || strValue == null)
                    {
                        toolNode = toolNode.NextSibling;
                        continue;
                    }
                    nameList.Add(strName);
                    valueList.Add(strValue);
                    toolNode = toolNode.NextSibling;
                    // The result becomes true once at least one complete entry has been added.
                    bRet = true;
                }
            }
            catch
            {
                // Any load or parse error returns the flag as it stands; entries already added
                // stay in the caller's lists.
                return bRet;
            }
            return bRet;
        }

        /// <summary>
        /// 得到树列表
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="itemDataList"></param>
        private List<ItemTreeData> GetTrees(int parentId, List<ItemTreeData> itemDataList)
        {
            //得到对应父编号的树
            List<ItemTreeData> itemList = itemDataList.Where(x => x.parentId == parentId).ToList();
            //从列表中排除父树，减少重复递归循环
            List<ItemTreeData> excludelList = itemDataList.Where(x => x.parentId != parentId).ToList();

            //循环每个树
            foreach (var item in itemList)
            {
                //将树的编号作为条件查找子树并赋值
                item.Items = GetTrees(item.itemId, excludelList);
            }
            // Children are searched only among items whose parent differs. Example: ids 1 (parent
            // 0), 2 and 3 (parent 1): GetTrees(0) returns [1]; item 1 recurses on [2, 3] and gets
            // both; each of those recurses on an empty list and gets no children.
            return itemList;
        }

        /// <summary>
        /// 显示工具图库
        /// </summary>
        /// <param name="strName"></param>
        private void ShowToolsPic(string strName)
        {
            // Selecting the root passes "Tool", so the gallery is filled only if a data\Tools\Tool
            // folder with its own config exists.
            if (strName == "")
            {
                return;
            }

            if (ImageInfo.Images == null)
            {
                // The image collection is static and created on first use, so every page instance
                // shares it.
                ImageInfo.Images = new ObservableCollection<ImageInfo>();
            }
            // The old images are cleared before loading, so a category whose config fails to load
            // shows an empty gallery.
            ImageInfo.Images.Clear();
            if (imgList.Items.Count > 0)
            {
                imgList.Items.Clear();
            }

            // 获取配置文件目录
            string strConfigFile = System.Windows.Forms.Application.StartupPath;
            strConfigFile += "\\data\\Tools\\";
            // Each category has its own folder named after its Name attribute, holding its own
            // Tool.cfg or Tool-ENG.cfg.
            strConfigFile += strName;

            // 从Tool.cfg文件中获取工具定义的Key-Value集合
            var nameList = new List<string>();
            var valueList = new List<string>();
            if (!GetToolsValue(strConfigFile, ref nameList, ref valueList))
            {
                return;
            }
            if (nameList.Count != valueList.Count)
            {
                return;
            }

            // 填充图库，Key-工具名(也是文件夹名和图片名)，Value-提示
            for (int i = 0; i < nameList.Count; i++)
            {
                // Example: category "Drill", tool "T1" gives
                // "<startup>\data\Tools\Drill\T1\T1.png"; each tool lives in a folder named after
                // it.
                string strImgPath = strConfigFile + "\\" + nameList[i] + "\\" + nameList[i] + ".png";
                string strTooltips = valueList[i];
                ImageInfo imgInfo = new ImageInfo(nameList[i], strTooltips, strImgPath);
                ImageInfo.Images.Add(imgInfo);
            }
            imgList.ItemsSource = ImageInfo.Images;
        }

        /// <summary>
        /// 树选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // 更新选中分支的工具库图片
            ItemTreeData item = (ItemTreeData)toolTree.SelectedItem;
            if (null != item)
            {
                // Each tree selection reloads the gallery for that node's name.
                ShowToolsPic(item.itemName);
            }
        }

        /// <summary>
        /// 图库选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // 清空原有工具模型类型
            if (toolType.Items.Count > 0)
            {
                toolType.Items.Clear();
            }
            // The combo box and _toolTypeList are both cleared so they stay in step with the
            // current image.
            this._toolTypeList.Clear();

            // 显示选择的图片对应的工具模型类型
            ImageInfo selectImgData = (ImageInfo)imgList.SelectedItem;
            if (selectImgData == null)
            {
                return;
            }
            // Removes the image file name, leaving the tool folder where the model files live.
            string strToolPath = selectImgData.imgPath.Substring(0, selectImgData.imgPath.LastIndexOf('\\'));
            int nNameLength = selectImgData.imgName.Length;
            DirectoryInfo toolDirectory = new DirectoryInfo(strToolPath);
            // 查询目录下的所有文件
            FileInfo[] fileArray = toolDirectory.GetFiles("*.*", SearchOption.TopDirectoryOnly);
            int nTypeLength = 0;    // svl/svlx类型命名长度
            if (fileArray != null
                && fileArray.Length > 0)
            {
                bool blSvlFile = false;
                foreach (FileInfo file in fileArray)
                {
                    if (file.Extension.ToLower() == ".svl")
                    {
                        // The type is the text between the tool name and the extension. Example:
                        // tool "T1", file "T1M6.svl": 8 - 2 - 4 = 2, giving type "M6"; "T1.svl"
                        // yields 0 and is skipped.
                        nTypeLength = file.Name.Length - nNameLength - ".svl".Length;
                        blSvlFile = true;
                    }
                    else if (file.Extension.ToLower() == ".svlx")
                    {
                        nTypeLength = file.Name.Length - nNameLength - ".svlx".Length;
                        blSvlFile = true;
                    }
                    // The prefix check ignores case, and files whose names do not start with the
                    // tool name are left out.
                    if (blSvlFile && nTypeLength > 0
                        && file.Name.StartsWith(selectImgData.imgName, StringComparison.OrdinalIgnoreCase))
                    {
                        // 其它非工具类型的SVL文件如TOOLTIPS.SVL, TOOLTIPS.SVLX无需显示(其文件名不以工具名开头)
                        string strType = file.Name.Substring(nNameLength, nTypeLength);
                        if (strType != "")
                        {
                            toolType.Items.Add(strType);
                            this._toolTypeList.Add(strType);
                        }
                    }

                    // Reset per file so a later non-SVL file is not taken for a model file because
                    // of an earlier match.
                    blSvlFile = false;
                }
            }

            if (toolType.Items.Count > 0)
            {
                // The first found type is preselected so Next has a model type whenever one
                // exists.
                toolType.SelectedIndex = 0;
            }

            if (selectImgData != null)
            {
                Next.IsEnabled = true;
            }
            else
            {
                Next.IsEnabled = false;
            }
        }

        /// <summary>
        /// 单击下一步按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Next_Click(object sender, RoutedEventArgs e)
        {
            if (imgList.Items.Count <= 0)
            {
                return;
            }
            if (imgList.SelectedItem == null)
            {
                return;
            }

            ImageInfo selectImgData = (ImageInfo)imgList.SelectedItem;
            // The same tool folder that the type scan used; the caller receives the folder, not
            // the image path.
            _selectToolPath = selectImgData.imgPath.Substring(0, selectImgData.imgPath.LastIndexOf('\\'));
            // Null when the tool folder held no matching model files, since nothing was selected
            // in the combo box.
            _modelType = (string)toolType.SelectedItem;  
            // The handler is expected to read _selectToolPath, _modelType and _toolTypeList from
            // this page.
            resultEvent(this, (int)ReturnCode.OK);
        }

        /// <summary>
        /// 单击取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel reports through the same event as Next, only with a different code.
            resultEvent(this, (int)ReturnCode.Cancel);
        }
    }
}
