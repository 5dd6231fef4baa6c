/*
 * Loads a viewer's plugin settings from XML files into in-memory lists and maps, then runs plugin
 * commands by reflection against that data. loadCommandConfig fills the plugin list and a
 * command-name-to-plugin map. Every ExecuteCmd overload, StopCommand and the white-list methods
 * look commands up through that map, so loadCommandConfig must run before any command is executed.
 * Each command run first passes through ComplicateCommand, which weighs the new command against
 * the manager's current command and may close it; then come CreateCmd, parameter setting and
 * handler registration. The menu, quick-access and pane loaders only fill public fields for the
 * interface to read, and ChangeLanguage merges each plugin's language dictionary into the
 * application resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;
using System.IO;
using System.Security.Policy;
using System.Reflection;

using MIROVIA.SView.Base;
using UnDoCLI;
using System.Windows.Controls.Ribbon;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// Single shared holder of plugin data and the entry point for running commands. The menu and
    /// init loaders append to their lists rather than replacing them.
    /// </summary>
    public class PluginManager
    {
        /// <summary>
        /// Null until the first GetInstance call.
        /// </summary>
        static private PluginManager _instance = null;

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards. The
        /// field initialisers, including LayoutManager.GetInstance and a new DocumentOperation, run
        /// at that moment.
        /// </summary>
        static public PluginManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PluginManager();
            }
            return _instance;
        }

        /// <summary>
        /// CommandConfig.conf内容读取
        /// </summary>
        /// <param name="configName"></param>
        /// <returns></returns>
        public bool loadCommandConfig(String configName)
        {
            // Returns false only when the file does not exist. Otherwise the XML is read with
            // comments skipped, FillPlugins runs, and true is returned. Parse errors in the file
            // or in its attributes propagate as exceptions.
            bool isSucceeded = false;
            if (!System.IO.File.Exists(configName))
            {
                return isSucceeded;
            }

            XmlDocument doc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(configName, settings))
            {
                doc.Load(reader);
            }
            // Only the first Root/Plugins element is read. If there is none, FillPlugins returns
            // at once and no plugin is added, yet the method still reports success.
            XmlNode pluginsNode = doc.SelectSingleNode("Root/Plugins");
            FillPlugins(pluginsNode);
    
            isSucceeded = true;
            return isSucceeded;
        }

        private void FillPlugins(XmlNode node)
        {
            if (node == null)
            {
                return;
            }

            // Each Plugin element becomes one Plugin holding its Id, Name and DLL path. A plugin
            // without a Commands child is skipped entirely and never reaches AddPlugin.
            foreach (XmlNode pluginNode in node.SelectNodes("Plugin"))
            {
                XmlElement pluginNodeElement = (XmlElement)pluginNode;
                Plugin plugin = new Plugin();
                plugin.Id = pluginNodeElement.GetAttribute("Id");
                plugin.Name = pluginNodeElement.GetAttribute("Name");
                // The DLL path is kept on the plugin and copied into every command config below.
                String strFileName = pluginNodeElement.GetAttribute("DLL");
                plugin.AssebmlyName = strFileName;
                XmlNode commandsNode = pluginNodeElement.SelectSingleNode("Commands");
                if (commandsNode == null)
                {
                    continue;
                }

                // Nodes under Commands that are not elements are passed over by the as-cast check.
                foreach (XmlNode commandNode in commandsNode.SelectNodes("Command"))
                {
                    CommandConfig commandConfig = new CommandConfig();
                    XmlElement commandNodeElement = commandNode as XmlElement;
                    if (commandNodeElement != null)
                    {
                        commandConfig.Name = commandNodeElement.GetAttribute("Name");
                        commandConfig.Undo = commandNodeElement.GetAttribute("UnDo");
                        // bool.Parse throws FormatException unless DoOther holds true or false, so
                        // the attribute is required on every Command. A missing or wrong value
                        // stops the load at this command.
                        commandConfig.DoOther = bool.Parse(commandNodeElement.GetAttribute("DoOther"));
                        commandConfig.AssemblyName = strFileName;
                        commandConfig.FullClassName = commandNodeElement.GetAttribute("ClassName");

                        plugin.AddCommandConfig(commandConfig);
                        // The map is keyed by command name across all plugins. Dictionary.Add
                        // throws ArgumentException on a name already used by any plugin, so
                        // command names must be unique in the file. ExecuteCmd and the other
                        // command methods search this map, not the plugin list.
                        mapCmdName2Plugin.Add(commandConfig.Name, plugin);


                        // Parameters and the white list are read after the config is stored in the
                        // plugin and the map. They fill that same object, so the result is
                        // complete once this iteration ends.
                        FillCommandParas(commandNodeElement, commandConfig);
                        FillWhiteList(commandNodeElement, commandConfig);
                    }
                    
                }

                AddPlugin(plugin);
            }
        }

        /// <summary>
        /// Appends one CommandParameterConfig per Parameter element, in document order. The order
        /// matters because ComplicateCommand compares two commands' lists index by index. Type and
        /// Value stay strings here and are parsed only when used.
        /// </summary>
        private void FillCommandParas(XmlNode cmdElement, CommandConfig commandConfig)
        {
            if(cmdElement == null)
            {
                return;
            }

            XmlNode parsNode = cmdElement.SelectSingleNode("Parameters");
            if (parsNode == null)
            {
                return;
            }

            foreach (XmlNode paraNode in parsNode.SelectNodes("Parameter"))
            {
                CommandParameterConfig commandParameterConfig = new CommandParameterConfig();
                XmlElement paraNodeElement = paraNode as XmlElement;
                if (paraNodeElement != null)
                {
                    commandParameterConfig.Name = paraNodeElement.GetAttribute("Name");
                    commandParameterConfig.Type = paraNodeElement.GetAttribute("Type");
                    commandParameterConfig.Value = paraNodeElement.GetAttribute("Value");

                    commandConfig.ParaList.Add(commandParameterConfig);
                }
            }
        }

        /// <summary>
        /// Collects the Name of each WhiteList/Command element into the command's white list, which
        /// ComplicateCommand consults while the command runs or is about to run. Duplicate names
        /// are kept.
        /// </summary>
        private void FillWhiteList(XmlNode cmdElement, CommandConfig commandConfig)
        {
            if (cmdElement == null)
            {
                return;
            }

            XmlNode whiteListNode = cmdElement.SelectSingleNode("WhiteList");
            if (whiteListNode == null)
            {
                return;
            }

            foreach (XmlNode commandNode in whiteListNode.SelectNodes("Command"))
            {
                XmlElement commandNodeElement = commandNode as XmlElement;
                if (commandNodeElement != null)
                {
                    String strName = commandNodeElement.GetAttribute("Name");
                    commandConfig.WhiteList.Add(strName);
                }
            }
        }

        /// <summary>
        /// 新增一个插件
        /// </summary>
        /// <param name="plugin"></param>
        /// <returns></returns>
        public bool AddPlugin(Plugin plugin)
        {
            // Rejects null and any plugin already in the list according to List.Contains. Returns
            // true only when the plugin was appended.
            if (plugin != null && !_plugins.Contains(plugin))
            {
                _plugins.Add(plugin);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 删除插件
        /// </summary>
        /// <param name="pluginName"></param>
        /// <returns></returns>
        public bool RemovePlugin(String pluginName)
        {
            // Removes the first plugin whose Name matches exactly and case-sensitively. It returns
            // true whether or not one was found. Leaving the loop right after Remove keeps the
            // foreach from continuing over the changed list. Entries in mapCmdName2Plugin are not
            // touched.
            foreach (Plugin plugin in _plugins)
            {
                if (plugin.Name.Equals(pluginName))
                {
                    _plugins.Remove(plugin);
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取插件
        /// </summary>
        /// <param name="pluginName"></param>
        /// <returns></returns>
        public Plugin GetPlugin(String pluginName)
        {
            // Linear search by exact Name. The first match wins, and null means there was none.
            foreach (Plugin plugin in _plugins)
            {
                if (plugin.Name.Equals(pluginName))
                {
                    return plugin;
                }
            }

            return null;
        }

        /// <summary>
        /// Plugins in load order; ChangeLanguage and RegisterSCommandEventHandler(SCommand) walk
        /// this list. The setter replaces the list object itself.
        /// </summary>
        private List<Plugin> _plugins = new List<Plugin>();
        public List<Plugin> Plugins
        {
            get { return _plugins; }
            set { _plugins = value; }
        }

        /// <summary>
        /// Maps each command name to its owning plugin and is filled only by FillPlugins. Its key
        /// set decides which names the command methods treat as known.
        /// </summary>
        private Dictionary<String, Plugin> mapCmdName2Plugin = new Dictionary<String, Plugin>();

        /// <summary>
        /// Shared layout manager, captured when this instance is built. RegisterListenerEventHandle
        /// hooks its AddPageToPane and EditObjectToPane onto every command.
        /// </summary>
        private LayoutManager layoutManager = LayoutManager.GetInstance();

        /// <summary>
        /// Backs the recent-document and inserted/replaced-path methods. Those wrappers do nothing,
        /// or return null, when this field is null.
        /// </summary>
        private DocumentOperation operation = new DocumentOperation();

        #region Ribbon菜单

        /// <summary>
        /// Fills a fresh RecentDocuments control through the operation object and routes its open
        /// event to ExcuteRecentDocument. It then places the control in the ribbon application
        /// menu's auxiliary pane, replacing whatever was there.
        /// </summary>
        public void LoadRecentDocument(System.Windows.Controls.Ribbon.Ribbon ribbon)
        {
            RecentDocuments recentDocuments = new RecentDocuments();

            if (operation != null)
            {
                operation.GetRecentDocument(recentDocuments);
                operation.SetOpenEvent(new DocumentOperation.OpenCommandHandler(this.ExcuteRecentDocument));
            }


            ribbon.ApplicationMenu.AuxiliaryPaneContent = recentDocuments;
        }

        /// <summary>
        /// Forwards both controls and the path unchanged to the operation object.
        /// </summary>
        public void AddRecentDocument(RecentDocuments oldDocument, RecentDocuments newDocument, String path)
        {
            if (operation != null)
            {
                operation.AddRecentDocument(oldDocument, newDocument, path);
            }
        }

        /// <summary>
        /// The inserted and replaced paths are kept by the operation object; this method and the
        /// three after it only forward to it.
        /// </summary>
        public void SetInsertedDocument(String strInsertedPath)
        {
            if (operation != null)
            {
                operation.SetInsertedDocument(strInsertedPath);
            }
        }

        public String GetInsertedDocument()
        {
            if(operation != null)
            {
                return operation.GetInsertedDocument();
            }
            else
            {
                return null;
            }
        }

        public void SetReplacedDocument(String strReplacedPath)
        {
            if (operation != null)
            {
                operation.SetReplacedDocument(strReplacedPath);
            }
        }

        public String GetReplacedDocument()
        {
            if (operation != null)
            {
                return operation.GetReplacedDocument();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Opens a recent file by running menu_FileOpen with one extra parameter, RecentFile.
        /// SetCmdParameters assigns it to a property of that name if the command class has one and
        /// ignores it otherwise. The return code of ExecuteCmd is dropped.
        /// </summary>
        public void ExcuteRecentDocument(String filepath)
        {
            Dictionary<String, Object> paraMap = new Dictionary<string, object>();
            paraMap.Add("RecentFile", filepath);
            ExecuteCmd("menu_FileOpen", paraMap);
        }

        #region 加载菜单配置
        /// <summary>
        /// Top-level application-menu items built by getApplicationData; nested items hang off
        /// ChildMenuItem.
        /// </summary>
        public List<MIROVIA.SView.PluginBase.LocalApplication> applicationList = new List<MIROVIA.SView.PluginBase.LocalApplication>();
        /// <summary>
        /// Top-level ribbon controls that passed the permission filter in getElementData; nested
        /// controls sit in subControlList.
        /// </summary>
        public List<MIROVIA.SView.PluginBase.LocalControl> controlList = new List<MIROVIA.SView.PluginBase.LocalControl>();
        /// <summary>
        /// Top-level quick-access items from GetQuickElementData; their children sit in
        /// subControlList.
        /// </summary>
        public List<MIROVIA.SView.PluginBase.LocalControl> qucikAccessControlList = new List<MIROVIA.SView.PluginBase.LocalControl>();

        /// <summary>
        /// roleMenu.conf内容读取
        /// </summary>
        /// <param name="configName"></param>
        /// <returns></returns>
        public bool LoadMenuConfig(String configName,MIROVIA.SView.Base.VersionType iPermission)
        {
            // Returns false at once when the file is missing. Otherwise it reads three sections
            // into the public lists, appending to anything already there.
            bool isSucceeded = false;
            if (!System.IO.File.Exists(configName))
            {
                return isSucceeded;
            }

            XmlDocument doc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(configName, settings))
            {
                doc.Load(reader);
            }

            //获取menu部分结点，暂时一个子节点
            XmlNodeList menuChildNodes = doc.SelectNodes("Root/ApplicationMenu");
            // A null parent means each ApplicationMenu element lands directly in applicationList.
            getApplicationData(menuChildNodes, null);

            //获取control部分
            XmlNodeList controlListNode = doc.SelectNodes("Root/Control");
            // The permission level passed in decides which Control elements survive; see
            // getElementData.
            getElementData(controlListNode, null,iPermission);

            XmlNodeList quickListNode = doc.SelectNodes("Root/QuickAccessToolBar");
            GetQuickElementData(quickListNode, null,iPermission);

            return isSucceeded;
        }

        /// <summary>
        /// Builds LocalApplication items depth first. A node's children are read before the node is
        /// added, so each parent joins its own parent or applicationList only after its whole
        /// subtree exists. Every child node is treated as a menu item whatever its element name,
        /// and no permission filter applies here.
        /// </summary>
        private void getApplicationData(XmlNodeList nodelist, LocalApplication localApplication)
        {
            if (nodelist != null)
            {
                foreach (XmlNode application in nodelist)
                {
                    XmlElement applicationElement = (XmlElement)application;
                    LocalApplication applicationLocal = new LocalApplication();
                    applicationLocal.type = applicationElement.GetAttribute("Type");
                    applicationLocal.name = applicationElement.GetAttribute("Name");
                    applicationLocal.label = applicationElement.GetAttribute("Label");
                    applicationLocal.tooltip = applicationElement.GetAttribute("ToolTip");
                    applicationLocal.SmallImage = applicationElement.GetAttribute("SmallImage");
                    applicationLocal.Command = applicationElement.GetAttribute("Command");
                    String strIsEnabled = applicationElement.GetAttribute("IsEnabled");
                    // A missing IsEnabled attribute means disabled. Any other text must be true or
                    // false, or Boolean.Parse throws.
                    applicationLocal.IsEnabled = strIsEnabled.Equals("") ? false : Boolean.Parse(strIsEnabled);
                    applicationLocal.CommandParameter = applicationElement.GetAttribute("CommandParameter");
                    applicationLocal.KeyBinding = applicationElement.GetAttribute("KeyBinding");

                    String enabledFlag = applicationElement.GetAttribute("IsEnabledAfterOpen");
                    // A missing IsEnabledAfterOpen attribute defaults the other way, to true.
                    applicationLocal.IsEnabledAfterOpen = enabledFlag.Equals("") ? true : Boolean.Parse(enabledFlag);
 

                    //递归对ChildNode进行读取
                    getApplicationData(application.ChildNodes, applicationLocal);

                    if (localApplication == null)
                    {
                        applicationList.Add(applicationLocal);
                    }
                    else
                    {
                        localApplication.ChildMenuItem.Add(applicationLocal);
                    }
                }
            }
        }

        /// <summary>
        /// Builds LocalControl items recursively and keeps an item only if it passes the permission
        /// check itself or has a kept descendant. The return value tells the caller whether
        /// anything in this list was kept. Kept items go to controlList at top level and into the
        /// parent's subControlList otherwise. Example: a group whose PermissionClass is above the
        /// user's level but with one child at or below it is still added, holding just that child.
        /// </summary>
        private bool getElementData(XmlNodeList list, LocalControl control,MIROVIA.SView.Base.VersionType iPermission)
        {
            bool bUsed = false;
            if (list != null)
                foreach (XmlNode node in list)
                {
                    bool bLocalUsed = false;
                    XmlElement element = (XmlElement)node;

                    LocalControl localControl = new LocalControl();
                    localControl.name = element.GetAttribute("Name");
                    localControl.label = element.GetAttribute("Label");
                    localControl.tooltip = element.GetAttribute("Tooltip");
                    localControl.SmallImage = element.GetAttribute("SmallImage");
                    localControl.LargeImage = element.GetAttribute("LargeImage");

                    String strHeight = element.GetAttribute("Height");
                    String strWidth = element.GetAttribute("Width");
                    // An empty Height or Width becomes 0; anything else goes through Double.Parse
                    // with the current culture.
                    localControl.height = strHeight.Equals("") ? 0 : Double.Parse(strHeight);
                    localControl.width = strWidth.Equals("") ? 0 : Double.Parse(strWidth);

                    localControl.margin = element.GetAttribute("Margin");
                    localControl.type = element.GetAttribute("Type");

                    String strIsCheckable = element.GetAttribute("IsCheckable");
                    String strIsChecked = element.GetAttribute("IsChecked");
                    localControl.IsCheckable = strIsCheckable.Equals("") ? false : Boolean.Parse(strIsCheckable);
                    localControl.IsChecked = strIsChecked.Equals("") ? false : Boolean.Parse(strIsChecked);
                    localControl.CommandParameter = element.GetAttribute("CommandParameter");
                    localControl.Command = element.GetAttribute("Command");
                    localControl.AssemblyName = element.GetAttribute("DLL");
                    String strIsEnabled = element.GetAttribute("IsEnabled");
                    localControl.IsEnabled = strIsEnabled.Equals("") ? false : Boolean.Parse(strIsEnabled);

                    String strIsVisible = element.GetAttribute("IsVisible");
                    // IsVisible defaults to true when absent, unlike IsEnabled and IsCheckable,
                    // which default to false.
                    localControl.IsVisible = strIsVisible.Equals("") ? true : Boolean.Parse(strIsVisible);
                    localControl.KeyBinding = element.GetAttribute("KeyBinding");
                    String strClass = element.GetAttribute("PermissionClass");

                    String strEnabledFlag = element.GetAttribute("IsEnabledAfterOpen");
                    localControl.IsEnabledAfterOpen = strEnabledFlag.Equals("")?true: Boolean.Parse(strEnabledFlag);

                    String strIsEnabledWithSelector = element.GetAttribute("IsEnabledWithSelector");
                    localControl.IsEnabledWithSelector = strIsEnabledWithSelector.Equals("") ? false : Boolean.Parse(strIsEnabledWithSelector);

                    //免费试用需求
                    MIROVIA.SView.Base.VersionType classPermission = MIROVIA.SView.Base.VersionType.ADVANCED;
                    // Without PermissionClass the item needs ADVANCED. Otherwise the text is
                    // converted to int and cast to VersionType. The item is kept when iPermission
                    // is greater than or equal to that level in the enum's numeric order.
                    if (strClass != "")
                    {
                        classPermission = (MIROVIA.SView.Base.VersionType)(Convert.ToInt32(strClass));
                    }
                    if (iPermission >= classPermission)
                    {
                        bLocalUsed = true;
                    }

                    //递归对ChildNode进行读取
                    bool bChild = getElementData(node.ChildNodes, localControl, iPermission);

                    if (bLocalUsed || bChild)
                    {
                        if (!bUsed)
                        {
                            bUsed = true;
                        }
                        if (control == null)
                        {
                            controlList.Add(localControl);
                        }
                        else
                        {
                            control.subControlList.Add(localControl);
                        }
                    }
                }

            return bUsed;
        }

        /// <summary>
        /// Applies the same filter and tree rules as getElementData, but kept top-level items go to
        /// qucikAccessControlList. The Tooltip, IsEnabledAfterOpen and IsEnabledWithSelector
        /// attributes are not read here.
        /// </summary>
        private bool GetQuickElementData(XmlNodeList list, LocalControl control, MIROVIA.SView.Base.VersionType iPermission)
        {
            bool bUsed = false;
            if (list != null)
                foreach (XmlNode node in list)
                {
                    bool bLocalUsed = false;
                    XmlElement element = (XmlElement)node;

                    LocalControl localControl = new LocalControl();
                    localControl.name = element.GetAttribute("Name");
                    localControl.label = element.GetAttribute("Label");
                    localControl.SmallImage = element.GetAttribute("SmallImage");
                    localControl.LargeImage = element.GetAttribute("LargeImage");
                    String strHeight = element.GetAttribute("Height");
                    String strWidth = element.GetAttribute("Width");
                    localControl.height = strHeight.Equals("") ? 0 : Double.Parse(strHeight);
                    localControl.width = strWidth.Equals("") ? 0 : Double.Parse(strWidth);
                    localControl.margin = element.GetAttribute("Margin");
                    localControl.type = element.GetAttribute("Type");

                    String strIsCheckable = element.GetAttribute("IsCheckable");
                    String strIsChecked = element.GetAttribute("IsChecked");
                    localControl.IsCheckable = strIsCheckable.Equals("") ? false : Boolean.Parse(strIsCheckable);
                    localControl.IsChecked = strIsChecked.Equals("") ? false : Boolean.Parse(strIsChecked);
                    localControl.CommandParameter = element.GetAttribute("CommandParameter");
                    localControl.Command = element.GetAttribute("Command");
                    localControl.AssemblyName = element.GetAttribute("DLL");
                    String strIsEnabled = element.GetAttribute("IsEnabled");
                    localControl.IsEnabled = strIsEnabled.Equals("") ? false : Boolean.Parse(strIsEnabled);

                    String strIsVisible = element.GetAttribute("IsVisible");
                    localControl.IsVisible = strIsVisible.Equals("") ? true : Boolean.Parse(strIsVisible);
                    localControl.KeyBinding = element.GetAttribute("KeyBinding");
                    String strClass = element.GetAttribute("PermissionClass");

                    //免费试用需求
                    MIROVIA.SView.Base.VersionType classPermission = MIROVIA.SView.Base.VersionType.ADVANCED;
                    if (strClass != "")
                    {
                        classPermission = (MIROVIA.SView.Base.VersionType)(Convert.ToInt32(strClass));
                    }
                    if (iPermission >= classPermission)
                    {
                        bLocalUsed = true;
                    }

                    //递归对ChildNode进行读取
                    bool bChild = getElementData(node.ChildNodes, localControl,iPermission);

                    if (bLocalUsed || bChild)
                    {
                        if (!bUsed)
                        {
                            bUsed = true;
                        }
                        if (control == null)
                        {
                            qucikAccessControlList.Add(localControl);
                        }
                        else
                        {
                            control.subControlList.Add(localControl);
                        }
                    }
                }

            return bUsed;
        }
        #endregion

        #endregion

        #region 加载布局配置

        /// <summary>
        /// Filled by getPaneData. A side is assigned only when its section holds at least one pane
        /// with an anchor.
        /// </summary>
        public MIROVIA.SView.PluginBase.PaneData paneData = new MIROVIA.SView.PluginBase.PaneData();

        private String ImagePath = ";component/Images/";

        /// <summary>
        /// 加载布局配置
        /// </summary>
        /// <param name="configName"></param>
        /// <returns></returns>
        public bool LoadPaneConfig(String configName)
        {
            // Returns false when the file is missing; otherwise it reads the three sections into
            // paneData. A later element of the same kind overwrites what an earlier one set.
            bool isSucceeded = false;
            if (!System.IO.File.Exists(configName))
            {
                return isSucceeded;
            }

            XmlDocument doc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(configName, settings))
            {
                doc.Load(reader);
            }

            XmlNodeList leftPaneNode = doc.SelectNodes("Root/LeftPane");
            // A null group marks these as top-level calls; Pane elements are accepted only under a
            // group.
            getPaneData(leftPaneNode, null);

            XmlNodeList rightPaneNode = doc.SelectNodes("Root/RightPane");
            getPaneData(rightPaneNode, null);

            XmlNodeList bottomPaneNode = doc.SelectNodes("Root/BottomPane");
            getPaneData(bottomPaneNode, null);

            return isSucceeded;
        }

        /// <summary>
        /// Handles two levels. A side element (LeftPane, RightPane or BottomPane) creates a
        /// PaneGroup from its dock size attributes and recurses into its children. A Pane element
        /// under a group collects anchors. Other node names are ignored at either level.
        /// </summary>
        private void getPaneData(XmlNodeList nodelist, PaneGroup group)
        {
            if (nodelist != null)
            {
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name.Equals("LeftPane") || node.Name.Equals("RightPane"))
                    {
                        XmlElement element = (XmlElement)node;
                        PaneGroup paneGroup = new PaneGroup();
                        string strDockWidth = element.GetAttribute("DockWidth");
                        // Left and right groups carry width settings, 0 when absent. Height
                        // attributes are not read for them.
                        paneGroup.DockWidth = strDockWidth.Equals("") ? 0 : Double.Parse(strDockWidth);
                        string strDockMinWidth = element.GetAttribute("DockMinWidth");
                        paneGroup.DockMinWidth = strDockMinWidth.Equals("") ? 0 : Double.Parse(strDockMinWidth);

                        getPaneData(node.ChildNodes, paneGroup);
                        // A group with no surviving pane is dropped, so paneData keeps its
                        // previous value for that side.
                        if (paneGroup.Panes.Count > 0)
                        {
                            if (node.Name.Equals("LeftPane"))
                            {
                                paneData.LeftPane = paneGroup;
                            }
                            else if (node.Name.Equals("RightPane"))
                            {
                                paneData.RightPane = paneGroup;
                            }
                        }
                    }

                    // BottomPane uses height settings instead of width. The else-if below runs
                    // only for nodes that are not BottomPane.
                    if (node.Name.Equals("BottomPane"))
                    {
                        XmlElement element = (XmlElement)node;
                        PaneGroup paneGroup = new PaneGroup();
                        string strDockHeight = element.GetAttribute("DockHeight");
                        paneGroup.DockHeight = strDockHeight.Equals("") ? 0 : Double.Parse(strDockHeight);
                        string strDockMinHeight = element.GetAttribute("DockMinHeight");
                        paneGroup.DockMinHeight = strDockMinHeight.Equals("") ? 0 : Double.Parse(strDockMinHeight);

                        getPaneData(node.ChildNodes, paneGroup);
                        if (paneGroup.Panes.Count > 0)
                        {
                            if (node.Name.Equals("BottomPane"))
                            {
                                paneData.BottomPane = paneGroup;
                            }
                        }
                    }
                    else if (node.Name.Equals("Pane") && group!=null)
                    {
                        // A Pane is added to its group only when it has at least one Anchor.
                        Pane pane = new Pane();
                        GetAnchor(node.ChildNodes, pane);

                        if(pane.Anchors.Count > 0)
                        {
                            group.Panes.Add(pane);
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Reads every Anchor child into the pane in document order and skips other children.
        /// Missing sizes become 0, CanHide defaults to false and IsVisible defaults to true.
        /// </summary>
        private void GetAnchor(XmlNodeList nodelist, Pane pane)
        {
            if (nodelist != null)
            {
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name.Equals("Anchor"))
                    {
                        XmlElement element = (XmlElement)node;
                        Anchor anchor = new Anchor();
                        anchor.Id = element.GetAttribute("Id");
                        anchor.Title = element.GetAttribute("Title");
                        string strAnchorWidth = element.GetAttribute("AutoHideMinWidth");
                        anchor.AutoHideMinWidth = strAnchorWidth.Equals("") ? 0 : Double.Parse(strAnchorWidth);
                        string strAnchorHeight = element.GetAttribute("AutoHideMinHeight");
                        anchor.AutoHideMinHeight = strAnchorHeight.Equals("") ? 0 : Double.Parse(strAnchorHeight);
                        string strCanHide = element.GetAttribute("CanHide");
                        anchor.CanHide = strCanHide.Equals("") ? false : Boolean.Parse(strCanHide);
                        string strIsVisible = element.GetAttribute("IsVisible");
                        anchor.IsVisible = strIsVisible.Equals("") ? true : Boolean.Parse(strIsVisible);

                        pane.Anchors.Add(anchor);
                    }
                }
            }
        }

        /// <summary>
        /// Init entries read by LoadPaneInitConfig, each holding a name, a DLL path and a class
        /// name. Every load appends to this list.
        /// </summary>
        public List<InitPane> initPaneList = new List<InitPane>();

        /// <summary>
        /// Returns false when the file is missing. Otherwise it appends every Root/Init element to
        /// initPaneList.
        /// </summary>
        public bool LoadPaneInitConfig(String configName)
        {
            bool isSucceeded = false;
            if (!System.IO.File.Exists(configName))
            {
                return isSucceeded;
            }

            XmlDocument doc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(configName, settings))
            {
                doc.Load(reader);
            }
            XmlNodeList initNode = doc.SelectNodes("Root/Init");
            GetInitCommand(initNode);

            return isSucceeded;
        }

        private void GetInitCommand(XmlNodeList nodelist)
        {
            if (nodelist != null)
            {
                foreach (var node in nodelist)
                {
                    // The loop variable is typed as object because XmlNodeList enumerates
                    // non-generically. The child path Root/Init selects only elements, so the cast
                    // holds.
                    XmlElement element = (XmlElement)node;
                    InitPane initPane = new InitPane();
                    initPane.Name = element.GetAttribute("Name");
                    initPane.AssebmlyName = element.GetAttribute("DLL");
                    initPane.FullName = element.GetAttribute("ClassName");

                    initPaneList.Add(initPane);
                }
            }
        }
    

        #endregion


        #region 图片和语言的加载

        /// <summary>
        /// Strips a trailing .dll matched case-insensitively, so Viewer.DLL becomes Viewer; other
        /// names come back unchanged. PadRight leaves such a name as it is, since it already has at
        /// least four characters.
        /// </summary>
        private string RemoveExtension(string name)
        {
            if (name.ToLower().EndsWith(".dll"))
            {
                name = name.PadRight(4);
                name = name.Remove(name.Length - 4, 4);
            }

            return name;
        }

        /// <summary>
        /// Turns a plugin's DLL path into the short assembly name used in pack URIs. The extension
        /// is removed, then everything up to the last forward slash, then everything up to the last
        /// backslash. Example: lib/plugins\Viewer.dll becomes lib/plugins\Viewer, then
        /// plugins\Viewer, then Viewer.
        /// </summary>
        private string GetPluginUriName(string pluginName)
        {
            string uriName = RemoveExtension(pluginName);
            // Get everything after the last location of the directory separator
            int dirSepIndex = uriName.LastIndexOf(Path.AltDirectorySeparatorChar);
            if (dirSepIndex > -1)
            {
                uriName = uriName.Substring(dirSepIndex + 1);
            }
            dirSepIndex = uriName.LastIndexOf(Path.DirectorySeparatorChar);
            if (dirSepIndex > -1)
            {
                uriName = uriName.Remove(0, dirSepIndex + 1);
            }

            return uriName;
        }

        public void ChangeLanguage()
        {
            // A language setting of 0 selects Chinese resources; every other value selects
            // English.
            int iLanguage = MIROVIA.SView.Base.SViewDesignerParameters.strLanguage;
            String strResourceName = "zh_CN";

            if (iLanguage == 0)
            {
                strResourceName = "zh_CN";

                // The docking and toolkit libraries get the matching culture so that their
                // built-in strings follow the switch.
                Xceed.Wpf.AvalonDock.Properties.Resources.Culture = new CultureInfo("zh-CN");
                Xceed.Wpf.Toolkit.Properties.Resources.Culture = new CultureInfo("zh-CN");
            }
            else
            {
                strResourceName = "en_US";
                Xceed.Wpf.AvalonDock.Properties.Resources.Culture = new CultureInfo("en-US");
                Xceed.Wpf.Toolkit.Properties.Resources.Culture = new CultureInfo("en-US");
            }

            // For each plugin, loads lang/<resource>.xaml from that plugin's assembly and merges
            // it into the application resources. WPF resolves keys from the most recently added
            // merged dictionary first, so the newly chosen language takes precedence over earlier
            // ones.
            foreach (Plugin plugin in Plugins)
            {
                string uriName = GetPluginUriName(plugin.AssebmlyName);

                ResourceDictionary langRd = null;

                try
                {
                    // GetAssembly runs inside the try. A plugin whose assembly or language file
                    // fails to load is therefore skipped without stopping the others.
                    Assembly assembly = plugin.GetAssembly();
                    // Example: for DLL path plugins/Viewer.dll with English selected, the relative
                    // URI is /Viewer;Component/lang/en_US.xaml.
                    langRd =
                        Application.LoadComponent(
                            new Uri(Path.AltDirectorySeparatorChar + uriName + ";Component/lang/" + strResourceName+".xaml",
                                    UriKind.Relative)) as ResourceDictionary;
                }
                catch (Exception)
                {
                    continue;
                }

                if (langRd != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(langRd);
                }
            }
        }
        #endregion


        #region 工具条命令的执行

        /// <summary>
        /// Must be set before any command runs. While it is null, every ExecuteCmd overload returns
        /// 0 without doing anything, and ComplicateCommand refuses to start a command.
        /// </summary>
        public MIROVIA.SView.Base.SCommandManager sCommandManager
        {
            get { return _sCommandManager; }
            set
            {
                if (_sCommandManager != value)
                {
                    _sCommandManager = value;
                }
            }
        }

        private MIROVIA.SView.Base.SCommandManager _sCommandManager = null;

        /// <summary>
        /// Runs a configured command by name and reports the outcome as a code. It returns -1 for
        /// an unknown name or missing config, -2 when the plugin assembly is unavailable, and -3
        /// when no command object was created. It returns 0 in every other case, including when
        /// nothing ran because the plugin is null, the manager is absent or ComplicateCommand
        /// refused.
        /// </summary>
        public int ExecuteCmd(string strCommandName)
        {
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin == null)
            {
                return 0;
            }

            if (sCommandManager == null)
            {
                return 0;
            }
            CommandConfig commandConfig = plugin.GetCommandConfig(strCommandName);
            if (commandConfig == null)
            {
                return -1;
            }

            Assembly assembly = plugin.GetAssembly();
            if (assembly == null)
            {
                return -2;
            }

            // Conflict handling must come before CreateCmd, because CreateCmd adds the new object
            // to the manager while this step inspects the manager's current command. It may close
            // that command here.
            if (!ComplicateCommand(strCommandName, assembly, commandConfig))//外部打断，置相互关闭属性时需要
            {
                return 0;
            }

            SCommand cmd = CreateCmd(assembly, commandConfig);
            if (cmd == null)
            {
                return -3;
            }

            // Properties come from the Parameters entries. The handlers then connect the plugin's
            // toolbar, the layout manager, the pane bar and the process bar.
            SetCmdParameters(cmd, commandConfig);
            RegisterSCommandEventHandler(cmd, plugin);
            RegisterListenerEventHandle(cmd);
            RegisterPaneBarEventHandler(cmd, plugin);
            RegisterProcessBarEventHandler(cmd, plugin);

            // Whatever the manager still reports as current after ComplicateCommand is told about
            // the new command with SHORT_CUT_CMD before it executes. The overloads that take
            // parameter dictionaries skip this notice.
            if (sCommandManager.GetCurCommand() != null)
            {
                sCommandManager.GetCurCommand().OnOtherExecute(cmd, SCommandEvent.SHORT_CUT_CMD);
            }
            cmd.Execute();          

            return 0;
        }

        /// <summary>
        /// Follows the same steps and return codes as ExecuteCmd(string), plus caller values
        /// applied after the configured ones. A caller value for the same property name therefore
        /// replaces the configured one. This overload does not notify the current command before
        /// Execute.
        /// </summary>
        public int ExecuteCmd(string strCommandName, Dictionary<String, Object> externParameters)
        {
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin == null)
            {
                return 0;
            }

            if (sCommandManager == null)
            {
                return 0;
            }
            CommandConfig commandConfig = plugin.GetCommandConfig(strCommandName);
            if (commandConfig == null)
            {
                return -1;
            }

            Assembly assembly = plugin.GetAssembly();
            if (assembly == null)
            {
                return -2;
            }

            if (!ComplicateCommand(strCommandName, assembly, commandConfig))//外部打断，置相互关闭属性时需要
            {
                return 0;
            }

            SCommand cmd = CreateCmd(assembly, commandConfig);
            if (cmd == null)
            {
                return -3;
            }

            SetCmdParameters(cmd, commandConfig);
            SetCmdParameters(cmd, externParameters);

            RegisterSCommandEventHandler(cmd, plugin);
            RegisterListenerEventHandle(cmd);
            RegisterPaneBarEventHandler(cmd, plugin);
            RegisterProcessBarEventHandler(cmd, plugin);

            cmd.Execute();

            return 0;
        }

        /// <summary>
        /// Works like the two-argument overload, then copies results back after Execute. For each
        /// key already in outParameters, it stores the value of the command property with that
        /// name. Keys with no matching property keep their value, and new keys are never added.
        /// </summary>
        public int ExecuteCmd(string strCommandName, Dictionary<String, Object> externParameters, ref Dictionary<String, Object> outParameters)
        {
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin == null)
            {
                return 0;
            }

            if (sCommandManager == null)
            {
                return 0;
            }
            CommandConfig commandConfig = plugin.GetCommandConfig(strCommandName);
            if (commandConfig == null)
            {
                return -1;
            }

            Assembly assembly = plugin.GetAssembly();
            if (assembly == null)
            {
                return -2;
            }

            if (!ComplicateCommand(strCommandName, assembly, commandConfig))//外部打断，置相互关闭属性时需要
            {
                return 0;
            }

            SCommand cmd = CreateCmd(assembly, commandConfig);
            if (cmd == null)
            {
                return -3;
            }

            SetCmdParameters(cmd, commandConfig);
            SetCmdParameters(cmd, externParameters);

            RegisterSCommandEventHandler(cmd, plugin);
            RegisterListenerEventHandle(cmd);
            RegisterPaneBarEventHandler(cmd, plugin);
            RegisterProcessBarEventHandler(cmd, plugin);

            cmd.Execute();

            // Read right after Execute returns, so it captures whatever the command left in those
            // properties at that point.
            GetCmdOutParameters(cmd, ref outParameters);

            return 0;
        }

        /// <summary>
        /// Works like ExecuteCmd(string), but attaches the caller's handler before the toolbar,
        /// pane bar and process bar handlers, so it is registered first.
        /// </summary>
        public int ExecuteCmd(string strCommandName, SCommandEventHandlerDelegate sCommandEventHandler)
        {
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin == null)
            {
                return 0;
            }

            if (sCommandManager == null)
            {
                return 0;
            }
            CommandConfig commandConfig = plugin.GetCommandConfig(strCommandName);
            if (commandConfig == null)
            {
                return -1;
            }

            Assembly assembly = plugin.GetAssembly();
            if (assembly == null)
            {
                return -2;
            }

            if (!ComplicateCommand(strCommandName, assembly, commandConfig))//外部打断，置相互关闭属性时需要
            {
                return 0;
            }

            SCommand cmd = CreateCmd(assembly, commandConfig);
            if (cmd == null)
            {
                return -3;
            }

            SetCmdParameters(cmd, commandConfig);

            cmd.AddEventHandler(sCommandEventHandler);

            RegisterSCommandEventHandler(cmd, plugin);

            RegisterListenerEventHandle(cmd);

            RegisterPaneBarEventHandler(cmd, plugin);

            RegisterProcessBarEventHandler(cmd, plugin);

            if (sCommandManager.GetCurCommand() != null)
            {
                sCommandManager.GetCurCommand().OnOtherExecute(cmd, SCommandEvent.SHORT_CUT_CMD);
            }
            cmd.Execute();

            return 0;
        }

        /// <summary>
        /// Decides whether the new command may start; true means go ahead. A missing manager or a
        /// blocking current command gives false, and no current command gives true. Otherwise it
        /// may close the current command and, in one case, an earlier instance of the new command.
        /// </summary>
        private bool ComplicateCommand(string strCommandName, Assembly assembly, CommandConfig commandConfig)
        {
            bool isComplicated = false;
            if (sCommandManager == null)
            {
                return isComplicated;
            }

            SCommand curCommand = sCommandManager.GetCurCommand();
            if (curCommand != null)
            {
                // A command marked IsBlock cannot be interrupted: the new command is refused and
                // the current one keeps running.
                if (curCommand.IsBlock)
                {
                    return isComplicated;
                }

                //命令互斥检测
                CommandConfig curCommandConfig = null;
                string curCommandName = curCommand.GetName();
                // The current command's name must be a key of the map, or the indexer throws
                // KeyNotFoundException.
                Plugin curPlugin = mapCmdName2Plugin[curCommandName];
                if (curPlugin != null)
                {
                    curCommandConfig = curPlugin.GetCommandConfig(curCommandName);
                    // If the running command allows others (DoOther) and lists the new name in its
                    // white list, the new command may run beside it. From here isComplicated is
                    // true, which below keeps the current command open when the classes differ.
                    if (curCommandConfig != null && curCommandConfig.DoOther)
                    {
                        if (curCommandConfig.WhiteList.Contains(strCommandName))
                        {
                            isComplicated = true;
                        }
                    }
                }

                System.Type curType = curCommand.GetType();
                System.Type type = assembly.GetType(commandConfig.FullClassName);
                // When the class matches the running command, the new one starts only if some int
                // or double parameter value differs between the two configs, compared by position.
                // Example: current Mode=1 and new Mode=2 make bOther false, so the result is true
                // and the new command replaces the current one. With Mode=1 in both, the result is
                // false, so issuing the command again just closes it.
                if (type == curType)
                {
                    bool bOther = true;
                    // The comparison needs both lists non-empty and of equal length; otherwise
                    // bOther stays true and the new command is refused. Parameter pairs whose
                    // types differ, or are not int or double, are not compared.
                    if (commandConfig.ParaList.Count > 0
                        && curCommandConfig != null
                        && commandConfig.ParaList.Count == curCommandConfig.ParaList.Count)
                    {
                        for (int i = 0; i < commandConfig.ParaList.Count; i++)
                        {
                            CommandParameterConfig curParaConfig = curCommandConfig.ParaList[i];
                            CommandParameterConfig paraConfig = commandConfig.ParaList[i];
                            if (paraConfig.Type == "int" && curParaConfig.Type == "int")
                            {
                                int newValue = int.Parse(paraConfig.Value);
                                int currentValue = int.Parse(curParaConfig.Value);
                                if (newValue != currentValue)
                                {
                                    bOther = false;
                                    break;
                                }
                            }

                            if (paraConfig.Type == "double" && curParaConfig.Type == "double")
                            {
                                double newValue = double.Parse(paraConfig.Value);
                                double currentValue = double.Parse(curParaConfig.Value);
                                if (newValue != currentValue)
                                {
                                    bOther = false;
                                    break;
                                }
                            }
                        }
                    }

                    isComplicated = !bOther;
                    // The running command is closed in both outcomes of the same-class case.
                    curCommand.Close();
                }
                else
                {
                    // The classes differ and the running command has not white-listed the new one,
                    // so the running command is closed and the new one allowed.
                    if (!isComplicated)
                    {
                        curCommand.Close();
                        isComplicated = true;

                        CommandConfig config = null;
                        Plugin plugin = mapCmdName2Plugin[strCommandName];
                        if (plugin != null)
                        {
                            config = plugin.GetCommandConfig(strCommandName);
                            // If the new command itself allows others and white-lists the running
                            // command's name, an already registered command with the new name is
                            // looked up and closed, and the start is refused. With no such command
                            // the start goes ahead. Example: B is running, and new command A
                            // white-lists B while an A instance is still known to the manager.
                            // That A is closed and A is not started again.
                            if (config != null && config.DoOther)
                            {
                                if (config.WhiteList.Contains(curCommand.GetName()))
                                {
                                    SCommand rmvCmd = sCommandManager.FindCommandByName(strCommandName);
                                    if (rmvCmd != null)
                                    {
                                        rmvCmd.Close();
                                        isComplicated = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // When nothing is running, the new command is always allowed.
                isComplicated = true;
            }

            return isComplicated;
        }

        //字体发生变化时，关闭字体相关命令
        public bool StopCommand(string strCommandName)
        {
            // Closes the running command when it matches the given command; the name must be a key
            // of the map or the indexer throws. It returns true only when a same-class command was
            // closed. A running command of a different class is closed too, but false is returned.
            // Unlike ComplicateCommand, it compares configured values with the live property
            // values of the running command.
            bool bOther = false;
            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin != null)
            {                
                if (sCommandManager != null)
                {
                    CommandConfig cfg = plugin.GetCommandConfig(strCommandName);
                    if (cfg == null)
                    {
                        return bOther;
                    }
                    Assembly assembly = plugin.GetAssembly();
                    if (assembly == null)
                    {
                        return bOther;
                    }
                    SCommand curCommand = sCommandManager.GetCurCommand();
                    if (curCommand != null)
                    {
                        System.Type type = assembly.GetType(cfg.FullClassName);
                        System.Type curType = curCommand.GetType();
                        if (type == curType)
                        {
                            // With parameters, any int or double value that differs from the
                            // running command's property leaves it running and returns false.
                            // Properties missing on the class are skipped, so if none can be
                            // compared the command is closed. Example: the config says Size=12 and
                            // the running command's Size property is 14, so it stays open.
                            if (cfg.ParaList.Count > 0)
                            {
                                bool bDifferent = false;
                                for (int i = 0; i < cfg.ParaList.Count; i++)
                                {  
                                     PropertyInfo propertyInfo = curType.GetProperty(cfg.ParaList[i].Name);
                                     if (propertyInfo == null)
                                     {
                                         continue;
                                     }
                                    
                                    CommandParameterConfig paraConfig = cfg.ParaList[i];
                                    if (paraConfig.Type == "int")
                                    {
                                        int configValue = int.Parse(paraConfig.Value);
                                        int currentValue = Convert.ToInt32(propertyInfo.GetValue(curCommand, null));
                                        if (configValue != currentValue)
                                        {
                                            bDifferent = true;
                                            break;
                                        }
                                    }

                                    if (paraConfig.Type == "double")
                                    {
                                        double configValue = double.Parse(paraConfig.Value);
                                        double currentValue = Convert.ToDouble(propertyInfo.GetValue(curCommand, null));
                                        if (configValue != currentValue)
                                        {
                                            bDifferent = true;
                                            break;
                                        }
                                    }
                                }
                                if (!bDifferent)
                                {
                                    curCommand.Close();
                                    return true;
                                }                                
                            }
                            else
                            {
                                // With no configured parameters, any running command of this class
                                // is closed.
                                curCommand.Close();
                                return true;
                            }
                        }
                        else
                        {
                            curCommand.Close();                         
                        }
                    }
                }
            }
            return bOther;
        }

        /// <summary>
        /// Registers the class under its full name on every call and asks the manager for an
        /// instance. It names the instance after the config and adds it to the manager. UnDo is
        /// parsed with Boolean.Parse, so the attribute must hold true or false or this throws
        /// FormatException.
        /// </summary>
        private SCommand CreateCmd(Assembly assembly, CommandConfig commandConfig)
        {
            System.Type type = assembly.GetType(commandConfig.FullClassName);
            if (type == null)
            {
                return null;
            }
            sCommandManager.RegisterCommand(commandConfig.FullClassName, type);
            SCommand cmd = sCommandManager.CreateCommand(commandConfig.FullClassName);
            cmd.SetName(commandConfig.Name);
            cmd.IsEnableUndo = Boolean.Parse(commandConfig.Undo);
            sCommandManager.AddCommand(cmd);

            return cmd;
        }

        /// <summary>
        /// For each configured parameter whose name matches a public property of the command class,
        /// sets the value parsed according to its Type: int, double or bool. Other Type strings and
        /// unmatched names are skipped. Parse failures throw, and SetValue throws if the property
        /// cannot take the parsed value.
        /// </summary>
        private void SetCmdParameters(SCommand sCommand, CommandConfig commandConfig)
        {
            if (sCommand == null || commandConfig == null || commandConfig.ParaList == null)
            {
                return;
            }

            System.Type sCommandType = sCommand.GetType();
            for (int i = 0; i < commandConfig.ParaList.Count; i++)
            {
                PropertyInfo propertyInfo = sCommandType.GetProperty(commandConfig.ParaList[i].Name);
                if (propertyInfo == null)
                {
                    continue;
                }

                CommandParameterConfig paraConfig = commandConfig.ParaList[i];
                if (paraConfig.Type == "int")
                {
                    int value = int.Parse(paraConfig.Value);
                    propertyInfo.SetValue(sCommand, value, null);
                }
                if (paraConfig.Type == "double")
                {
                    double value = double.Parse(paraConfig.Value);
                    propertyInfo.SetValue(sCommand, value, null);
                }
                if (paraConfig.Type == "bool")
                {
                    bool value = bool.Parse(paraConfig.Value);
                    propertyInfo.SetValue(sCommand, value, null);
                }
            }
        }

        /// <summary>
        /// Assigns each dictionary value unconverted to the property of the same name, so SetValue
        /// throws ArgumentException when a value's type does not fit. Keys without a matching
        /// property are skipped.
        /// </summary>
        private void SetCmdParameters(SCommand sCommand, Dictionary<String, Object> externParameters)
        {
            if (sCommand == null || externParameters == null || externParameters.Count <= 0)
            {
                return;
            }

            System.Type sCommandType = sCommand.GetType();
            foreach (KeyValuePair<String, Object> param in externParameters)
            {
                PropertyInfo propertyInfo = sCommandType.GetProperty(param.Key);
                if (propertyInfo == null)
                {
                    continue;
                }

                propertyInfo.SetValue(sCommand, param.Value, null);
            }
        }

        /// <summary>
        /// Walks the keys by position with ElementAt and overwrites only values, so the key set and
        /// order stay fixed during the loop. A null or empty dictionary is left as it is.
        /// </summary>
        private void GetCmdOutParameters(SCommand sCommand, ref Dictionary<String, Object> externParameters)
        {
            if (sCommand == null || externParameters == null || externParameters.Count <= 0)
            {
                return;
            }

            System.Type sCommandType = sCommand.GetType();
            for (int i = 0; i < externParameters.Count; i++)
            {
                PropertyInfo propertyInfo = sCommandType.GetProperty(externParameters.ElementAt(i).Key);
                if (propertyInfo == null)
                {
                    continue;
                }
                externParameters[externParameters.ElementAt(i).Key]=propertyInfo.GetValue(sCommand, null);
            }
        }

        /// <summary>
        /// Connects the toolbar handler of every plugin in the list, not just the command's own
        /// plugin, so all toolbars receive this command's events.
        /// </summary>
        public void RegisterSCommandEventHandler(SCommand sCommand)
        {
            Plugin plugin = null;
            for (int i = 0; i < Plugins.Count; ++i)
            {
                plugin = Plugins[i];
                if (plugin != null)
                {
                    RegisterSCommandEventHandler(sCommand, plugin);
                }

            }
        }

        /// <summary>
        /// Attaches only the toolbar handler; a plugin without a toolbar adds nothing.
        /// </summary>
        public void RegisterSCommandEventHandler(SCommand sCommand, Plugin plugin)
        {
            if (plugin == null)
            {
                return;
            }

            PluginToolBar toolBar = plugin.GetToolBar();
            if (toolBar != null)
            {
                sCommand.AddEventHandler(new SCommandEventHandlerDelegate(toolBar.SCommandEventHandler));
            }

        }

        /// <summary>
        /// Lets the command send pages and objects to the docking layout through the shared
        /// layoutManager; every ExecuteCmd overload calls this.
        /// </summary>
        public void RegisterListenerEventHandle(SCommand sCommand)
        {
            sCommand.AddPageToPaneHandle(new SCommand.PageToPaneHandle(layoutManager.AddPageToPane));
            sCommand.AddObjectToPaneHandle(new SCommand.InsertObjectToPaneHandle(layoutManager.EditObjectToPane));
        }

        /// <summary>
        /// Adds the plugin's pane-bar handler when the plugin has a pane bar.
        /// </summary>
        public void RegisterPaneBarEventHandler(SCommand sCommand, Plugin plugin)
        {
            if (plugin == null)
            {
                return;
            }

            PluginPaneBar paneBar = plugin.GetPaneBar();
            if (paneBar != null)
            {
                sCommand.AddEventHandler(new SCommandEventHandlerDelegate(paneBar.SCommandEventHandler));
            }
        }

        /// <summary>
        /// Adds the plugin's process-bar handler when the plugin has a process bar.
        /// </summary>
        public void RegisterProcessBarEventHandler(SCommand sCommand, Plugin plugin)
        {
            if (plugin == null)
            {
                return;
            }

            PluginProcessBar processBar = plugin.GetProcessBar();
            if (processBar != null)
            {
                sCommand.AddEventHandler(new SCommandEventHandlerDelegate(processBar.SCommandEventHandler));
            }
        }

        /// <summary>
        /// 把工具栏上的Slider中的值改成命令中的值
        /// </summary>
        /// <param name="strCommandName"></param>
        /// <returns></returns>
        public int ExecuteChangValueCmd(String strCommandName)
        {
            // Asks the toolbar of the command's plugin to refresh its slider. It returns -1 for an
            // unknown name and 0 otherwise, including when the plugin has no toolbar. No command
            // is created or run.
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin == null)
            {
                return 0;
            }

            PluginToolBar toolBar = plugin.GetToolBar();
            if (toolBar != null)
            {
                toolBar.SCommandChangSliderValue();
            }

            return 0;
        }

        public LayoutManager GetLayoutManager()
        {
            return layoutManager;
        }

        /// <summary>
        /// 提前关闭命令
        /// </summary>
        public void CloseCurrentCommand()
        {
            // Does nothing without a manager or a current command, or when that command is
            // IsBlock, which is the same rule ComplicateCommand uses.
            if (sCommandManager == null)
            {
                return;
            }

            SCommand curCommand = sCommandManager.GetCurCommand();
            if (curCommand != null)
            {
                if (curCommand.IsBlock)
                {
                    return;
                }
                curCommand.Close();
            }

        }
        #endregion

        #region 刀补命令的执行 20120524
        /// <summary>
        /// Sets the DoOther flag in the command's shared config and returns the previous value.
        /// False is also returned for an unknown name, a null plugin, or a missing manager or
        /// config, so a false result does not show whether the flag changed. The change affects
        /// every later ComplicateCommand check involving this command.
        /// </summary>
        public bool EnableDoOther(string strCommandName, bool bEnable)
        {
            bool bPreviousDoOther = false;
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return bPreviousDoOther;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin == null)
            {
                return bPreviousDoOther;
            }

            if (sCommandManager == null)
            {
                return bPreviousDoOther;
            }
            CommandConfig commandConfig = plugin.GetCommandConfig(strCommandName);
            if (commandConfig == null)
            {
                return bPreviousDoOther;
            }
            bPreviousDoOther = commandConfig.DoOther;
            commandConfig.DoOther = bEnable;

            return bPreviousDoOther;
        }

        /// <summary>
        /// Merges the caller's names into the command's white list and trims the caller's list to
        /// the names actually added. The same list can then be passed to RemoveWhiteList to undo
        /// exactly this change. Example: white list {A} and caller list {A, B} give white list {A,
        /// B} and caller list {B}. A caller list {B, B} adds B once and ends as {B}.
        /// </summary>
        public int AddWhiteList(string strCommandName, ref List<string> whiteCommandList)
        {
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin == null)
            {
                return 0;
            }

            if (sCommandManager == null)
            {
                return 0;
            }
            CommandConfig commandConfig = plugin.GetCommandConfig(strCommandName);
            if (commandConfig == null)
            {
                return -1;
            }
             //刀补白名单中有拉刀补，则删除
            for (int i = 0; i < whiteCommandList.Count; i++)
            {
                if (commandConfig.WhiteList.Contains(whiteCommandList[i]))//如果命令中已包含白名单中的命令，则删除
                {
                    whiteCommandList.RemoveAt(i);
                    // Stepping i back after RemoveAt makes the next iteration look at the item
                    // that moved into this slot.
                    i--;
                }
                else
                {
                    commandConfig.WhiteList.Add(whiteCommandList[i]);
                }
            }

            return 0;
        }

        /// <summary>
        /// Removes one occurrence of each listed name from the white list and ignores names that
        /// are not present. The return codes match AddWhiteList.
        /// </summary>
        public int RemoveWhiteList(string strCommandName, List<string> whiteCommandList)
        {
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin == null)
            {
                return 0;
            }

            if (sCommandManager == null)
            {
                return 0;
            }
            CommandConfig commandConfig = plugin.GetCommandConfig(strCommandName);
            if (commandConfig == null)
            {
                return -1;
            }
            
            for (int i = 0; i < whiteCommandList.Count; i++)
            {
                commandConfig.WhiteList.Remove(whiteCommandList[i]);
            }

            return 0;
        }
        #endregion

    }
}
