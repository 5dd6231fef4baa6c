/*
 * Keeps the designer's property panel in step with the 3D selection. When a shape is added, the
 * selection is reduced to a bit mask of shape kinds; if only one kind is present, a property
 * object is filled from the last selected shape and handed to the PropertyPage. Adds and clears
 * also bracket an undo record whenever no command is running. Selecting a hotspot image also shows
 * an info card, switches view, plays its animation and starts its voice on a worker thread.
 * Clearing removes the card, shows empty data and stops the audio, whose fields are guarded by
 * locking this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using M3DCLI;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.SViewUserControl;
using MIROVIA.SView.Base.Utils;
using System.IO;
using System.Windows.Media;
using AnimationDesignerCLI;
using System.Threading;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using System.ComponentModel;
using NAudio.Wave;
using UnDoCLI;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 属性面板监听器，用于监视选择器的变化，以及属性窗体的变化
    /// </summary>
    partial class PropertyListener : Selector.Listener
    {
        /// <summary>
        /// 热点提示信息
        /// </summary>
        private PropertyInfo _propertControl;

        /// <summary>
        /// Worker thread currently playing a hotspot voice; its polling loop keeps running only
        /// while this field still points at it, so clearing the field tells that thread to finish.
        /// </summary>
        Thread playAudioThread = null;

        /// <summary>
        /// Static, so shared by every listener; each constructor overwrites it with the creating
        /// thread's ID, which OnClear compares against before touching the UI.
        /// </summary>
        private static int mainThreadId = 0;
        /// <summary>
        /// 属性页面
        /// </summary>
        private PropertyPage _propertyPage;
        /// <summary>
        /// Reused for every model selection; UpdateModelProperty empties it before adding the
        /// dynamic entries of the newly selected model.
        /// </summary>
        private DynamicPropertyManager<ModelProperty> modelPropertyManager;
        public PropertyListener()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="propertyPage">属性页面</param>
        public PropertyListener(PropertyPage propertyPage)
        {
            //属性控件
            this._propertyPage = propertyPage;
            //获得主线程ID：
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            modelPropertyManager = new DynamicPropertyManager<ModelProperty>();
        }

        public override void OnAddShape(Selector selector, SShape shape)
        {
            // An undo record is opened only when no command is active, so panel edits made while
            // the shape is selected collect under one entry named after the shape; OnClear closes
            // it under the same condition.
            if (_propertyPage._viewControl.GetCommandManager().GetCurCommand() == null) 
            {
                _propertyPage._viewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("UnDoName_EditProperty") + "-" + shape.GetName()); 
            }
            // The mask is turned into a binary string so that only a selection of one kind matches
            // a case: models alone give 2 → "10", while a model plus a measure give 2|16 = 18 →
            // "10010" and fall to default, as do an empty selection ("0"), annotations ("1000000")
            // and other objects ("1").
            int result = GetSelectedType(selector);

            switch (Convert.ToString(result, 2))
            {
                case "10":
                    UpdateModelProperty(selector);
                    break;
                case "100":
                    // Removes any info card left by a previously selected hotspot before the new
                    // one is added.
                    ClearCanvas();
                    UpdateHotspotProperty(selector);
                    break;
                case "1000":
                    UpdateLightProperty(selector);
                    break;
                case "10000":
                    UpdateMeasureProperty(selector);
                    break;
                case "100000":
                    UpdateSectionPlaneProperty(selector);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ors one bit per shape kind present: 1 other, 2 model, 4 hotspot image, 8 light, 16
        /// measure, 32 section plane, 64 annotation. Images and lights are tested inside the SModel
        /// branch, before the plain model bit, and an image that no hotspot owns adds no bit at
        /// all.
        /// </summary>
        private int GetSelectedType(Selector selector) 
        {
            int result = 0;
            foreach (SShape shape in selector.GetShapes())
            {
                if (shape is SModel)
                {
                    if (shape is SImage)
                    {
                        if (null != GetHotspot(shape as SImage))
                        {
                            result |= Convert.ToInt32("00000100", 2);
                        }
                    }
                    else if (shape is SLight)
                    {
                        result |= Convert.ToInt32("00001000", 2);
                    }
                    else
                    {
                        result |= Convert.ToInt32("00000010", 2);
                    }
                }
                else if (shape is SMeasure)
                {
                    result |= Convert.ToInt32("00010000", 2);
                }
                else if (shape is SSectionPlane)
                {
                    result |= Convert.ToInt32("00100000", 2);
                }
                else if (shape is SAnnotation)
                {
                    result |= Convert.ToInt32("01000000", 2);
                }
                else
                {
                    //默认Object类型
                    result |= Convert.ToInt32("00000001", 2);
                }
            }
            return result;
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            
            if (shapes.Length > 1000)
            {
                //修改1000个以上的选择对象属性，UI显示的选择框会内存溢出
                return;
            }
            foreach (SShape shape in shapes)
            {
                SModel model = shape as SModel;
            }
        }

        public override void OnRemoveShape(Selector selector, SShape shape)
        {

        }

        public override void OnClear(Selector selector)
        {
            //属性面板清空时，属性编辑结束：
            if (_propertyPage._viewControl.GetCommandManager().GetCurCommand() == null)
            {
                // Closes the undo record opened in OnAddShape, under the same no-command
                // condition.
                _propertyPage._viewControl.GetUnDoRecorder().EndRecord(true);
            }

            int threadId = Thread.CurrentThread.ManagedThreadId;//获取当前线程ID
            // While a file is being opened the panel is left as it is, so clearing the selection
            // during loading does not reset it.
            if (!IsInOpenFileCommand())
            {
                if (threadId == mainThreadId)//如果当前线程不是UI线程，就不能修改UI
                {
                    ClearCanvas();
                    UpdateSceneProperty();
                }
            }

            //如果选择取消，又没有播放，就用该操作把它停止掉
            if (waveOut != null)
            {
                // Monitor locks are re-entrant, so StopVoice can take the same lock again inside
                // this block.
                lock (this)
                {
                    StopVoice();
                }
            }
            
        }

        /// <summary>
        /// Removes only the hotspot card this listener added, found by reference, and drops the
        /// reference so a later call does nothing; the search runs only when the canvas holds more
        /// than one child.
        /// </summary>
        private void ClearCanvas()
        {
            Canvas canvas = _propertyPage._viewControl.GetCanvas();
            if (canvas.Children.Count > 1)
            {
                for (int i = 0; i < canvas.Children.Count; i++)
                {
                    if (canvas.Children[i] == _propertControl)
                    {
                        canvas.Children.RemoveAt(i);
                        _propertControl = null;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// True only while the active command is the one named menu_FileOpen.
        /// </summary>
        private bool IsInOpenFileCommand()
        {
            bool result = false;
            SCommand command = _propertyPage._viewControl.GetCommandManager().GetCurCommand();
            if (command != null && "menu_FileOpen" == command.GetName())
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Reads the last selected shape, which OnAddShape reaches only when every selected shape
        /// is a section plane, and copies its name and visibility, the designer's cut-line setting
        /// and the section manager's reversal flag into a new property object for the page.
        /// </summary>
        private void UpdateSectionPlaneProperty(Selector selector)
        {
            List<SShape> shapes = selector.GetShapes();
            if (!((shapes.Last()) is SSectionPlane))
            {
                return;
            }
            SSectionPlane sectionPlane = (SSectionPlane)(shapes.Last());
            SectionPlaneProperty property = new SectionPlaneProperty(_propertyPage._viewControl, sectionPlane);
            property.sectionPlaneName = sectionPlane.GetName();
            property.enableCut = sectionPlane.Visible();
            property.enableClipLine = _propertyPage._viewControl.GetDesignerParameters().IsShowCutLine;
            property.reverseSectionPlane = _propertyPage._viewControl.SectionManager.ReverseClipPlane;
            property.showClipPlane = sectionPlane.GetShowClipPlane();
            property.bIsNeedUpdate = true;
            _propertyPage.SetSectionPlaneData(property);
        }

        /// <summary>
        /// Same pattern as the section plane case, with only the measure's name copied.
        /// </summary>
        private void UpdateMeasureProperty(Selector selector)
        {
            List<SShape> shapes = selector.GetShapes();
            if (!((shapes.Last()) is SMeasure))
            {
                return;
            }
            SMeasure measure = (SMeasure)(shapes.Last());
            MeasureProperty property = new MeasureProperty(_propertyPage._viewControl, measure);
            property.measureName = measure.GetName();
            _propertyPage.SetMeasureData(property);
        }

        /// <summary>
        /// Builds the model property object from the last selected model; with several models
        /// selected the name and path are blanked, while color, material and properties still come
        /// from that last one.
        /// </summary>
        private void UpdateModelProperty(Selector selector)
        {
            List<SShape> shapes = selector.GetShapes();
            SModel model = (shapes.Last()) as SModel;
            if (model == null)
            {
                return;
            }
            //记录属性操作历史：
            _propertyPage._viewControl.GetUnDoRecorder().EditInstance(model);

            int count = shapes.Count;

            ModelProperty property = new ModelProperty(_propertyPage._viewControl, selector);
            if (1 == count)
            {
                //三维模型名称和路径：
                property.objectName = model.GetName();
                property.PathID = model.GetSVLPath();
            }
            else
            {
                property.PathID = "";
                property.objectName = "";
            }

            SyriNex.Color color = model.GetColor();
            if (color != null)
            {
                // Components go in as scRGB floats in A, R, G, B order; alpha is scaled to the
                // 0–255 slider range and truncated, so 0.5 gives 127.
                property.shapeColor = Color.FromScRgb(color.m_a, color.m_r, color.m_g, color.m_b);
                property.opacitySlider = (int)(model.GetAlpha() * 255);
            }
            SMaterial material = _propertyPage._viewControl.ResourceManager.GetMaterial(model);
            property.curMaterial = material;
            SProperties sProperties = model.GetProperties();
            // The manager is shared across selections, so the previous model's entries are removed
            // before new ones are added.
            modelPropertyManager.RemoveAllProperties();

            if (sProperties != null)
            {
                //生成动态属性：
                Dictionary<string, string> proList = sProperties.GetAllProperties();

                // Each stored property whose name matches a real property of ModelProperty is
                // written into it through its descriptor; every other name becomes an extra
                // read-only entry in the model category.
                PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(property);
                foreach (var item in proList)
                {
                    if (descriptors[item.Key] != null)
                    {
                        descriptors[item.Key].SetValue(property, item.Value);//更新存在的值
                        var entryValue = descriptors[item.Key].GetValue(property).ToString();
                    }
                    else
                    {
                        //生成attributes:
                        List<Attribute> attributes = new List<Attribute>();
                        CategoryAttribute attributeCategory =
                            new CategoryAttribute(ControlResource.FindString("Category_ModelProperty"));

                        ReadOnlyAttribute attributeEditable = new ReadOnlyAttribute(true);
                        attributes.Add(attributeCategory);
                        attributes.Add(attributeEditable);
                        // Each lambda captures its own foreach variable, so every entry returns
                        // its own value.
                        modelPropertyManager.Properties.Add(DynamicPropertyManager<ModelProperty>.CreateProperty(item.Key, item.Value, t => item.Value, attributes.ToArray()));
                    }
                }
            }

            property.modelProperty = property;
            //加入自定义属性
            Dictionary<string, string> userProperties = new Dictionary<string, string>();

            // User-defined attributes are looked up by the model's SVL ID and added as editable
            // entries in the user category, after the model's own properties.
            Dictionary<string, SUserDefinedAttribute> DefinedAttributes =  SUserDefinedAttributeManager.GetUserDefinedAttributeManager().GetInstanceAttributes(model.GetSVLId());

            if (DefinedAttributes != null)
            {
                foreach (var item in DefinedAttributes)
                {
                    // Keys come from a dictionary and are therefore unique, so Add does not throw
                    // here.
                    userProperties.Add(item.Key, item.Value.attributeValue);
                    //生成attributes:
                    List<Attribute> attributes = new List<Attribute>();
                    CategoryAttribute attributeCategory = 
                        new CategoryAttribute(ControlResource.FindString("Category_UserProperty"));
                    ReadOnlyAttribute attributeEditable = new ReadOnlyAttribute(false);
                    attributes.Add(attributeCategory);
                    attributes.Add(attributeEditable);
                    modelPropertyManager.Properties.Add(DynamicPropertyManager<ModelProperty>.CreateProperty(item.Key, item.Value.attributeValue, t => item.Value.attributeValue, attributes.ToArray()));
                }
            }

            property.modelPropertyManager = modelPropertyManager;
            property.propertyPage = _propertyPage;
            // The object becomes the page's DataContext before the two update flags are raised.
            _propertyPage.SetPropertyData(property);
            property.bIsNeedUpdateAllModel = true;
            property.bIsNeedUpdate = true;
        }

        /// <summary>
        /// Gives the panel an empty data object to bind to while nothing is selected.
        /// </summary>
        private void UpdateSceneProperty()
        {
            EmptyData property = new EmptyData();

            _propertyPage.SetEmptyData(property);
        }

        private void UpdateImageProperty(SImage image)
        {
            SHotSpot hotspot = GetHotspot(image);
        }

        /// <summary>
        /// Linear search over all hotspots for the one whose image is this shape; returns null when
        /// none owns it.
        /// </summary>
        private SHotSpot GetHotspot(SImage image)
        {
            foreach (SHotSpot hotspot in _propertyPage._viewControl.SHotSpotManager.GetAllHotSpotList())
            {
                if (hotspot.hotspotImage.Equals(image))
                {
                    return hotspot;
                }
            }
            return null;
        }

        /// <summary>
        /// Nothing happens unless the last selected shape is an image owned by a hotspot. After
        /// filling the panel, it shows the hotspot's info card, switches to its stored model view,
        /// starts its animation and plays its voice, in that order.
        /// </summary>
        private void UpdateHotspotProperty(Selector selector)
        {
            List<SShape> shapes = selector.GetShapes();
            if (!(shapes.Last() is SImage))
            {
                return;
            }
            SHotSpot hotspot = GetHotspot(shapes.Last() as SImage);
            if (hotspot == null)
            {
                return;
            }
            HotspotProperty property = new HotspotProperty(_propertyPage._viewControl, hotspot);
            property.objectName = hotspot.name;
            property.hotspotDescription = hotspot.describe;
            // The view is set only when the stored view ID still exists.
            if (GetModelView(hotspot.modelViewID) != null)
            {
                property.curModelView = GetModelView(hotspot.modelViewID);
            }

            _propertyPage.SetPropertyData(property);
            UpdateHotspotControl(hotspot);
            ActiveView(hotspot.modelViewID);
            ActiveAnimation(hotspot.AnimationProcessID, hotspot.AnimationStepID);
            ActiveVoice(hotspot.voiceFileName);
            property.bIsNeedUpdate = true;
        }

        /// <summary>
        /// Stops playback and closes the decoder and file streams under the instance lock; nulling
        /// waveOut also ends the polling loop in PlayAudioThread. When nothing is playing the call
        /// does nothing.
        /// </summary>
        public void StopVoice()
        {
            lock (this)
            {

                if (waveOut != null)
                {
                    waveOut.Stop();
                    waveOut = null;
                    wavStream.Close();
                    mp3FileReader.Close();
                    if (mp3Stream != null)
                    {
                        mp3Stream.Close();
                    }
                    mp3Stream = null;
                }
            }
        }

        //播放声音文件
        private void ActiveVoice(string voiceName)
        {
            // An empty name means the hotspot has no voice.
            if (voiceName == "")
            {
                return;
            }
            // Voice files sit in a folder beside the opened file: for C:\work\pump.svl and voice
            // a.mp3 the path becomes C:\work\pump_hotspotres\a.mp3.
            string filePath = _propertyPage._viewControl.ReadFilePath.Substring(0, _propertyPage._viewControl.ReadFilePath.LastIndexOf('.')) + "_hotspotres";
            string fullname = filePath + "\\" + voiceName;

            if (!File.Exists(fullname))
            {
                return;
            }
            
            // A previous player is stopped in this order: its reference is cleared so its loop
            // condition fails, the audio is stopped, and the call waits for that thread to end, so
            // only one thread uses the shared audio fields at a time.
            Thread oldThread = playAudioThread;
            if (oldThread != null)
            {
                playAudioThread = null;
                StopVoice();
                oldThread.Join();
            }

            playAudioThread = new Thread(PlayAudioThread);
            playAudioThread.Start(fullname);
        }

        /// <summary>
        /// Playback resources shared between the playing thread and StopVoice; they are replaced on
        /// each play and released by StopVoice.
        /// </summary>
        FileStream mp3Stream;
        Mp3FileReader mp3FileReader;
        WaveStream wavStream;
        WaveOut waveOut;

        /// <summary>
        /// Runs on the worker thread. Only files whose extension is exactly ".mp3" are played: the
        /// MP3 is decoded to PCM, block-aligned and sent to a WaveOut with function callbacks. The
        /// thread then polls every 100 ms until playback ends, the device is released or a newer
        /// thread takes over.
        /// </summary>
        protected void PlayAudioThread(Object obj) 
        {
            string fileName = (string)obj;
            string extName = Path.GetExtension(fileName);

            try
            {
                if (".mp3" == extName)
                {
                    mp3Stream = File.OpenRead(fileName);
                    mp3FileReader = new Mp3FileReader(mp3Stream);
                    wavStream = WaveFormatConversionStream.CreatePcmStream(mp3FileReader);
                    BlockAlignReductionStream baStream = new BlockAlignReductionStream(wavStream);

                    // The using statement keeps its own reference to the device, so it is still
                    // disposed after StopVoice sets the field to null.
                    using (waveOut = new WaveOut(WaveCallbackInfo.FunctionCallback()))
                    {
                        waveOut.Init(baStream);
                        waveOut.Play();
                        while (waveOut != null && waveOut.PlaybackState == PlaybackState.Playing && playAudioThread == Thread.CurrentThread)
                        {
                            Thread.Sleep(100);
                        }
                        if (waveOut != null)
                        {
                            StopVoice();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any failure only the file stream is closed, under the lock.
                lock (this)
                {
                    if (mp3Stream != null)
                    {
                        mp3Stream.Close();
                        mp3Stream = null;
                    }
                }
            }
            finally
            {
                // Cleared on every exit so ActiveVoice finds no thread left to stop.
                playAudioThread = null;
            }

        }

        /// <summary>
        /// Unknown view IDs are ignored.
        /// </summary>
        private void ActiveView(int viewID)
        {
            SModelView view = GetModelView(viewID);
            if (view != null)
            {
                _propertyPage._viewControl.ModelViewManager.SetCurrentModelView(view, true);
            }
        }

        /// <summary>
        /// Linear search over the view manager's views; null when no view has the ID.
        /// </summary>
        private SModelView GetModelView(int viewID)
        {
            foreach (SModelView view in _propertyPage._viewControl.ModelViewManager.GetViews())
            {
                if (viewID == view.GetID())
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches every process manager in index order and returns the first process with this
        /// exact name, or null.
        /// </summary>
        private CCLIProcess GetStep(string animationName)
        {
            int managerCount = _propertyPage._viewControl.SAManager.GetAnimationStepManager().GetCLIProcessManagerCount();

            for (int i = 0; i < managerCount; i ++)
            {
                CCLIProcessManager manager = _propertyPage._viewControl.SAManager.GetAnimationStepManager().GetCLIProcessManagerByIndex(i);
                int processCount = manager.GetProcessCount();
                for (int j = 0; j < processCount; j++)
                {
                    CCLIProcess process = manager.GetProcessByIndex(j);
                    if (process.GetName() == animationName)
                    {
                        return process;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for the step ID in the given process manager, then depth-first in its child
        /// managers by recursing with each child's ID; returns null if the manager ID is unknown or
        /// no manager holds the step.
        /// </summary>
        private CCLIProcess GetStep(int processID, int stepID) 
        {
            CCLIProcess process = null;
            CCLIProcessManager manager = _propertyPage._viewControl.SAManager.GetAnimationStepManager().GetCLIProcessManagerByID(processID);
            if (manager == null)
            {
                return null;
            }
            string managerName = manager.GetName();
            if (manager != null)
            {
                process = manager.GetProcessByID(stepID);
            }
            if (process != null)
            {
                return process;
            }
            for (int i = 0; i < manager.GetChildProcessManagerCount(); i++) 
            {
                CCLIProcessManager childManager = manager.GetChildProcessManagerByIndex (i);
                process = GetStep (childManager.GetID(), stepID);
                if (process != null) {
                    return process;
                }           
            }
            return process;
        }

        /// <summary>
        /// A negative process ID means no animation. A step ID of -1 selects a whole process
        /// manager: its tree is rewound, made the active process and played in process-manager
        /// mode; any other step ID plays just that step in process mode after it is made current in
        /// its own manager.
        /// </summary>
        private void ActiveAnimation(int processID, int stepID)
        {
            if (processID >= 0)
            {
                CCLIAnimationStepManager manager = _propertyPage._viewControl.SAManager.GetAnimationStepManager();
                if (stepID == -1)
                {

                    CCLIProcessManager process = manager.GetCLIProcessManagerByID(processID);
                    this.Rewind(process);
                    manager.Rewind(CLIAnimationPlayMode.PLAY_MODE_PROCESSMANAGER, false);
                    _propertyPage._viewControl.GetAnimationManager().SetCurrentActiveProcess(process.GetID());
                    manager.PlayAnimation(CLIAnimationPlayMode.PLAY_MODE_PROCESSMANAGER, false, true);
                }
                else
                {
                    CCLIProcess process = GetStep(processID, stepID);
                    if (process != null)
                    {
                        string name = process.GetName();
                        CCLIProcessManager processManager = manager.GetCLIProcessManagerByID(process.GetProcessManagerID());
                        processManager.SetCurProcessByID(process.GetID(), true, true, false);
                        manager.PlayAnimation(CLIAnimationPlayMode.PLAY_MODE_PROCESS, false, true);
                    }
                }
                
            }
        }

        /// <summary>
        /// Creates the hotspot's info card, titled with its name and listing its description,
        /// places it on the view canvas 50 units from the left, and keeps it in _propertControl so
        /// ClearCanvas can remove it.
        /// </summary>
        private void UpdateHotspotControl(SHotSpot hotspot)
        {
            Canvas canvas = _propertyPage._viewControl.GetCanvas();

            _propertControl = new PropertyInfo();
            _propertControl.SetPropertyTitle(hotspot.name);
            List<string> list = new List<string>();
            list.Add(hotspot.describe);
            _propertControl.SetPropertyInfo(list);

            canvas.Children.Add(_propertControl);
            _propertControl.SetValue(Canvas.LeftProperty, 50.0);
        }

        /// <summary>
        /// Restores the camera saved with a hotspot; the quaternion is built W first, then X, Y, Z,
        /// and the projection type is set before the camera state.
        /// </summary>
        private void UpdateHotspotCamera(SHotSpot hotspot)
        {
            SyriNex.Vector3 position = new SyriNex.Vector3(hotspot.cameraPositionX, hotspot.cameraPositionY, hotspot.cameraPositionZ);
            SyriNex.Quaternion rotation = new SyriNex.Quaternion(hotspot.cameraRotationW, hotspot.cameraRotationX, hotspot.cameraRotationY, hotspot.cameraRotationZ);
            SyriNex.Vector3 zoom = new SyriNex.Vector3(hotspot.cameraZoomX, hotspot.cameraZoomY, hotspot.cameraZoomZ);
            _propertyPage._viewControl.SetCameraProjectionType(hotspot.cameraProjectionType);
            _propertyPage._viewControl.SetCameraState(position, rotation, zoom, false);
        }

        /// <summary>
        /// Looks only at end-of-restore events and, within them, at edit operations on models.
        /// </summary>
        public void UndoRestoreEventHandler(Object sender, RestoreEventArgs e)
        {
            if (e.RestoreEvent == CLIRestoreEvent.EndRestore)
            {
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData operationData = (CLIRestoreOperationData)e.OperationDataA[i];
                    
                    if (operationData.SObject != null && operationData.OperationType == CLIOperationType.Edit)
                    {
                        if (operationData.SObject is SModel)
                        {
                            SModel modelTemp = (SModel)operationData.SObject;
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Makes process ID 0 current in this manager and, recursively, in every child manager.
        /// </summary>
        private void Rewind(CCLIProcessManager process)
        {
            process.SetCurProcessByID(0);
            int processCount = process.GetChildProcessManagerCount();

            if (processCount > 0)
            {
                for (int i = 0; i < processCount; i++)
                {
                    CCLIProcessManager childProcess = process.GetChildProcessManagerByIndex(i);
                    this.Rewind(childProcess);
                }
            }
        }
    }
}
