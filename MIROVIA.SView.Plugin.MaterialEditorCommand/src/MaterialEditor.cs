/*
 * Keeps one working material on the preview control materialBallSViewControl, which loads a sphere
 * model and copies the main scene's lights, and binds that material's editable data to the
 * property grid. A caller builds the dialog with the main view, sets the mode and the optional
 * library dialog, then calls InitControl. With no argument InitControl starts a new Phong
 * material; with an existing SMaterial it edits a clone of it. _curMaterialModelData is the shared
 * state: every path that replaces it or leaves the dialog first removes its material from the
 * preview's resource manager. OK either pushes the material to the main view (mode 0) or copies
 * the edits back into the passed-in material (mode 1), then refreshes the library dialog, hides
 * the window and unloads the preview.
 */
using M3DCLI;
using System;
using System.Windows;
using System.Windows.Input;
using MIROVIA.SView.Base;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid;
using SyriNex;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls;
using System.Windows.Forms;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// MaterialEditor.xaml 的交互逻辑
    /// </summary> 
    public partial class MaterialEditor : Window
    {
        /// <summary>
        /// 0添加材质，1编辑材质
        /// </summary>
        private int _mode = 0;
        /// <summary>
        /// Main scene view. It is the source of the lights copied into the preview, and it receives
        /// the material when OK is pressed.
        /// </summary>
        private SViewControl _sviewControl;
        /// <summary>
        /// Records the main view's shadow map flag when the preview loads, while the preview itself
        /// runs with shadows turned off.
        /// </summary>
        private bool mainShadowMapEnable = true;
        /// <summary>
        /// The working material wrapped with the preview control. It is null until InitControl
        /// builds one, and Cancel or the close button set it back to null.
        /// </summary>
        MaterialModelData _curMaterialModelData = null;
        //材质库窗口
        private MaterialLibraryDlg _materialLibraryDlg = null;//编辑材质传进来的窗口
        /// <summary>
        /// The caller's material in edit mode. Grid edits go to a clone, and this object is written
        /// to only by EditMaterial when OK is pressed.
        /// </summary>
        private SMaterial _editedMaterial = null;//编辑材质传进来的SMaterial材质数据


        /// <summary>
        /// Sets no main view; viewControl_Loaded, SetLights and btnOk_Click read _sviewControl,
        /// which only the other constructor assigns.
        /// </summary>
        public MaterialEditor()
        {
            InitializeComponent();
        }

        public MaterialEditor(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;

            this.InitializeComponent();

            // Setting AdvancedOptionsMenu to null removes the per-property advanced options menu
            // from the Xceed PropertyGrid.
            materialPropertyGrid.AdvancedOptionsMenu = null;
        }
        /// <summary>
        /// 设置打开材质编辑窗口的方式，0直接打开，1从材质库窗口打开。
        /// </summary>
        /// <param name="mode"></param>
        public void SetMode(int mode)
        {
            // The code treats 0 as adding, where the type can be switched and OK applies to the
            // main view, and 1 as editing, where the type is locked and OK writes back through
            // EditMaterial. It must be set before InitControl and OK.
            _mode = mode;
        }

        /// <summary>
        /// 从材质库窗口打开时，保存一下材质库窗口对象，方便刷新材质库窗口的材质缩略图
        /// </summary>
        /// <param name="materialLibraryDlg"></param>
        public void SetMaterialLibraryControl(MaterialLibraryDlg materialLibraryDlg)
        {
            // Kept so UpdateMaterialLibraryControl can rebuild the library dialog's lists after
            // OK.
            _materialLibraryDlg = materialLibraryDlg;
        }


        public void InitControl()
        {
            // If this changes the index while _curMaterialModelData is still null, the selection
            // handler returns early, so CreatePhongMaterial below is what sets the starting
            // material.
            comboBoxMaterialType.SelectedIndex = 0;
            CreatePhongMaterial();

            // Add mode lets the user switch the shading model; the editing overload disables the
            // box instead.
            comboBoxMaterialType.IsEnabled = true;

        }

        //编辑材质时需要传进来一个SMaterial
        public void InitControl(SMaterial inMaterial)
        {
            // Stored before the null check, so a null argument also clears any earlier edited
            // material and leaves the combo box and working material as they were.
            _editedMaterial = inMaterial;
            if (null == _editedMaterial)
            {
                return;
            }

            // Type codes 1, 2 and 4 map to combo indices 0, 1 and 2. Any other code builds no
            // working material, so _curMaterialModelData keeps its previous value.
            int materialType = inMaterial.GetMaterialType();
            switch (materialType)
            {
                case SMaterial.MaterialType_Phong://phong
                    {
                        // With _mode already 1, the selection handler ignores this change, so no
                        // extra default material is built.
                        comboBoxMaterialType.SelectedIndex = 0;
                        //在窗口中产生该类型的材质信息给互动界面，方便修改
                        SPhongMaterial inPhongMaterial = inMaterial as SPhongMaterial;

                        // The GUID suffix gives each temporary preview material a distinct
                        // resource name. The caller's material is only read from here.
                        SPhongMaterial tempPhongMaterial = materialBallSViewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + RegisterMaterialID(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                        // Copies the caller's properties into the temporary material, so grid
                        // edits affect only the preview until OK.
                        tempPhongMaterial.clone(inPhongMaterial);
                        //由于SMaterial的clone方法没有拷贝material的名称，需要添加拷贝名称
                        tempPhongMaterial.SetDisplayName(inPhongMaterial.GetDisplayName());

                        // AddMaterialData makes this the current material, refreshes the sphere
                        // and binds its data to the grid.
                        MaterialModelData phongDataTemp = new MaterialModelData(tempPhongMaterial, materialBallSViewControl);
                        AddMaterialData(phongDataTemp);
                    }
                    break;
                case SMaterial.MaterialType_Pbr://physics
                    {
                        comboBoxMaterialType.SelectedIndex = 1;
                        SPhysicsMaterial inPhysicsMaterial = inMaterial as SPhysicsMaterial;
                        // Same clone-then-copy-name sequence as the Phong branch, applied to the
                        // physically based type.
                        SPhysicsMaterial tempPhysicalMaterial = materialBallSViewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + RegisterMaterialID(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                        tempPhysicalMaterial.clone(inPhysicsMaterial);
                        tempPhysicalMaterial.SetDisplayName(inPhysicsMaterial.GetDisplayName());
                        MaterialModelData physicsDataTemp = new MaterialModelData(tempPhysicalMaterial, materialBallSViewControl);
                        AddMaterialData(physicsDataTemp);

                    }
                    break;
                case SMaterial.MaterialType_MatCap: //MatCap
                    {
                        comboBoxMaterialType.SelectedIndex = 2;
                        SMatCapMaterial inMatcapMaterial = inMaterial as SMatCapMaterial;
                        // Same sequence again for the MatCap type, named with the material_matCap_
                        // prefix.
                        SMatCapMaterial tempMatCapMaterial = materialBallSViewControl.ResourceManager.GetOrCreateMaterial("material_matCap_" + RegisterMaterialID(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                        tempMatCapMaterial.clone(inMatcapMaterial);
                        tempMatCapMaterial.SetDisplayName(inMatcapMaterial.GetDisplayName());
                        MaterialModelData matCapDataTemp = new MaterialModelData(tempMatCapMaterial, materialBallSViewControl);
                        AddMaterialData(matCapDataTemp);
                    }
                    break;
            }

            // Locking the box matches the _mode 1 guard in the selection handler, so the type of
            // an edited material cannot change.
            comboBoxMaterialType.IsEnabled = false;

        }

        /// <summary>
        /// Builds a Phong material with default values, named Phong, for add mode. Unlike
        /// CreateNewMaterial, it carries over no diffuse color or opacity.
        /// </summary>
        private void CreatePhongMaterial()
        {
            //材质球展示区域创建phong材质模型
            SPhongMaterial phongMaterial = materialBallSViewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + RegisterMaterialID(), SMaterial.MaterialType_Phong) as SPhongMaterial;
            phongMaterial.SetDisplayName("Phong");
            MaterialModelData phongData = new MaterialModelData(phongMaterial, materialBallSViewControl);
            AddMaterialData(phongData);
        }

        private void AddMaterialData(MaterialModelData materialData)
        {
            // Replaces the current reference without removing the previous material from the
            // resource manager; CreateNewMaterial calls DeleteOriginMaterial before it gets here.
            _curMaterialModelData = materialData;
            UpdateModelMaterialShow(materialData);
        }

        private void UpdateModelMaterialShow(MaterialModelData data)
        {
            if (data != null)
            {
                // Refreshes the sphere before binding, and the grid's SelectedObject is bound to
                // this DataContext in the XAML.
                data.RefreshModelMaterial();

                materialPropertyGrid.DataContext = data.GetCurrentMaterialData();

                // Only data of the SystemMaterial kind sets the grid enabled; for other kinds
                // IsEnabled keeps whatever value it already had.
                if (data.Kind.Equals(MaterialModelData.MaterialKind.SystemMaterial))
                {
                    materialPropertyGrid.IsEnabled = true;
                }
                
            }
        }

        private string RegisterMaterialID()
        {
            // Returns a new GUID on every call, so two materials of the same type still get
            // different names such as material_phong_ followed by the GUID text.
            return Guid.NewGuid().ToString();
        }

        //调用openfile，材质球可默认加载circle.obj，材质能在模型上展示
        private void viewControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once the preview control is in the visual tree. It reads the main view's shadow
            // flag, turns off shadows and preselection in the preview, paints a flat background,
            // and then loads the sphere and the lights.
            SViewParameters viewParam = materialBallSViewControl?.GetParameters();
            mainShadowMapEnable = _sviewControl.GetParameters().ShadowMapEnable;
            viewParam.ShadowMapEnable = false;
            viewParam.PreSelect = false;
            if (null != viewParam)
            {
                // #FFFFFFFF parses to opaque white, and ScR, ScG, ScB and ScA are its 0 to 1 float
                // channels. The background becomes (1, 1, 1, 1), and both gradient ends get the
                // same color, so the backdrop is flat.
                System.Windows.Media.Color white = ((SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFFFF")).Color;
                SyriNex.Color background = new SyriNex.Color(white.ScR, white.ScG, white.ScB, white.ScA);
                viewParam.BackgroundTopColor = background;
                viewParam.BackgroundBottomColor = background;
            }
            InitData();
        }

        public void InitData()
        {
            // The file path is the native app_default_work_path value with
            // data\\materialModel\\circle.obj appended, so the path only resolves if that value
            // ends with a path separator.
            string path = materialBallSViewControl.GetParameters().GetNativeParameter("app_default_work_path") + "data\\materialModel\\circle.obj";
            OpenFile(path);
            // Lights are cloned only after OpenFile, because CloneLights reads the loaded model's
            // world bounding box to place them.
            SetLights();
        }

        private void OpenFile(string path)
        {
            // Closing first clears the selection, the model and all preview lights, so repeated
            // loads do not stack models or lights.
            CloseFile();
            materialBallSViewControl?.OpenFile(new ReadParameter(path));
        }

        public void CloseFile()
        {
            materialBallSViewControl?.Selector.Clear();
            materialBallSViewControl?.CloseFile();
            materialBallSViewControl?.LightManager.RemoveAllLights();
        }
        //克隆光源
        private void SetLights()
        {
            // Copies every main-scene light in order; CloseFile has already emptied the preview's
            // own light list.
            for (int i = 0; i < _sviewControl.LightManager.Lights.Count; i++)
            {
                SLight curLight = _sviewControl.LightManager.Lights[i];
                CloneLights(curLight);
            }
        }

        private void CloneLights(SLight light)
        {
            if (null == light)
            {
                return;
            }

            // The centre of the top model's world box is the anchor for the directional, point and
            // spot lights.
            BoundingBox box = materialBallSViewControl.GetTopModel().GetWorldBoudingBox();
            Vector3 center = box.Center();
            // Dispatches on the exact runtime class name. A light whose class matches none of the
            // four names below is not copied, and a subclass of one of them does not match either.
            string lightType = light.GetType().Name;
            switch (lightType)
            {
                case "SDirectionalLight":
                    {
                        SDirectionalLight sceneDirect = light as SDirectionalLight;
                        SDirectionalLight materialPreviewDirect = materialBallSViewControl.LightManager.CreateLight(SLight.DIRECTION_LIGHT) as SDirectionalLight;
                        if (materialPreviewDirect != null)
                        {
                            materialPreviewDirect.SetLightColor(sceneDirect.GetLightColor());
                            materialPreviewDirect.SetIntensity(sceneDirect.GetIntensity());
                            // A fixed rotation of 45 about the negative X axis, so the preview
                            // direction does not follow the scene light. Only color, intensity,
                            // sign flags and name are taken from the scene.
                            Quaternion rotation = new Quaternion(45, new Vector3(-1, 0, 0));
                            materialPreviewDirect.SetWorldRotation(rotation);
                            //方向光源照射在模型的中心
                            materialPreviewDirect.SetWorldPosition(center);
                            materialPreviewDirect.SetShowAllSign(sceneDirect.GetShowAllSign());
                            materialPreviewDirect.SetShowSimpleSign(sceneDirect.GetShowAllSign());
                            materialPreviewDirect.SetName(sceneDirect.GetName());
                            materialBallSViewControl.LightManager.AddLight(materialPreviewDirect);
                        }
                    }
                    break;
                case "SHeimisphereLight":
                    {
                        SHeimisphereLight sceneHeisphere = light as SHeimisphereLight;
                        SHeimisphereLight materialPreviewHeisphere = materialBallSViewControl.LightManager.CreateLight(SLight.HEISPHERE_LIGHT) as SHeimisphereLight;
                        if (materialPreviewHeisphere != null)
                        {
                            materialPreviewHeisphere.SetIntensity(sceneHeisphere.GetIntensity());
                            // The hemisphere light is placed at a fixed (0, 1, 0) rather than at
                            // the model centre; its intensity, sky color and ground color come
                            // from the scene.
                            materialPreviewHeisphere.SetWorldPosition(new Vector3(0, 1, 0));
                            materialPreviewHeisphere.SetLightColor(sceneHeisphere.GetLightColor());
                            materialPreviewHeisphere.SetGroundColor(sceneHeisphere.GetGroundColor());
                            materialPreviewHeisphere.SetName(sceneHeisphere.GetName());
                            materialPreviewHeisphere.SetShowAllSign(sceneHeisphere.GetShowAllSign());
                            materialBallSViewControl.LightManager.AddLight(materialPreviewHeisphere);
                        }
                    }
                    break;
                case "SPointLight":
                    {
                        SPointLight sceneHeisphere = light as SPointLight;
                        SPointLight materialPreviewHeisphere = materialBallSViewControl.LightManager.CreateLight(SLight.POINT_LIGHT) as SPointLight;
                        if (materialPreviewHeisphere != null)
                        {
                            materialPreviewHeisphere.SetIntensity(sceneHeisphere.GetIntensity());
                            //以模型中心添加该类型的光源
                            materialPreviewHeisphere.SetWorldPosition(center);
                            materialPreviewHeisphere.SetLightColor(sceneHeisphere.GetLightColor());
                            // Range and falloff are copied unchanged from the scene point light.
                            materialPreviewHeisphere.SetDistance(sceneHeisphere.GetDistance());
                            materialPreviewHeisphere.SetDecay(sceneHeisphere.GetDecay());
                            materialPreviewHeisphere.SetName(sceneHeisphere.GetName());
                            materialPreviewHeisphere.SetShowAllSign(sceneHeisphere.GetShowAllSign());
                            materialBallSViewControl.LightManager.AddLight(materialPreviewHeisphere);
                        }
                    }
                    break;
                case "SSpotLight":
                    {
                        SSpotLight sceneSpotLight = light as SSpotLight;
                        SSpotLight materialPreviewSpotLight = materialBallSViewControl.LightManager.CreateLight(SLight.SPOT_LIGHT) as SSpotLight;
                        if (materialPreviewSpotLight != null)
                        {
                            materialPreviewSpotLight.SetIntensity(sceneSpotLight.GetIntensity());
                            // (1, 1, 1) normalizes to about (0.577, 0.577, 0.577). Scaled by 0.2
                            // times the box Length, a box length of 10 puts the spot light 2 units
                            // from the centre along that diagonal.
                            Vector3 direction = new Vector3(1.0f, 1.0f, 1.0f);
                            direction.Normalize();
                            materialPreviewSpotLight.SetWorldPosition(center.Add(direction.Multiply((box.Length()) * 0.2f)));
                            // Uses the same fixed tilt as the directional light. It is applied
                            // after the cone angle, penumbra, distance and decay are copied.
                            Quaternion rotation = new Quaternion(45, new Vector3(-1, 0, 0));
                            materialPreviewSpotLight.SetLightColor(sceneSpotLight.GetLightColor());
                            materialPreviewSpotLight.SetDistance(sceneSpotLight.GetDistance());
                            materialPreviewSpotLight.SetDecay(sceneSpotLight.GetDecay());
                            materialPreviewSpotLight.SetAngle(sceneSpotLight.GetAngle());
                            materialPreviewSpotLight.SetPenumbra(sceneSpotLight.GetPenumbra());
                            materialPreviewSpotLight.SetWorldRotation(rotation);
                            materialPreviewSpotLight.SetName(sceneSpotLight.GetName());
                            materialPreviewSpotLight.SetShowAllSign(sceneSpotLight.GetShowAllSign());
                            materialBallSViewControl.LightManager.AddLight(materialPreviewSpotLight);
                        }
                    }
                    break;
            }

        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // There is nothing to apply if no material was built, or if Cancel or the close button
            // already cleared it.
            if (null == _curMaterialModelData)
            {
                return;
            }
            if (_mode == 0)
            {
                //添加材质直接更新主界面材质
                _curMaterialModelData.UpdateMaterialToMain(_sviewControl);
            }
            else if (1 == _mode)
            {
                //编辑材质更新SMaterial数据显示
                EditMaterial();
            }
            // Runs in both modes after the material has been applied or copied out, removing the
            // temporary material from the preview's resource manager and clearing the reference.
            DeleteOriginMaterial(_curMaterialModelData);
            _curMaterialModelData = null;
            // Returns at once unless a library dialog was supplied.
            UpdateMaterialLibraryControl();
            // The window is hidden rather than closed, so the same instance can be shown again and
            // re-initialized with InitControl.
            this.Visibility = Visibility.Hidden;

            // Unloads the sphere and lights; viewControl_Loaded or InitData loads them again.
            CloseFile();
        }


        /// <summary>
        /// Copies the edited clone back into _editedMaterial through the matching Clone*Data call,
        /// passing the main view. The original's type picks the branch, and a branch does nothing
        /// unless the working data has the same type, which the locked combo box keeps true.
        /// </summary>
        void EditMaterial()
        {
            if (null == _editedMaterial || null == _curMaterialModelData)
            {
                return;
            }

            int materialTypeSelected = _editedMaterial.GetMaterialType();
            switch (materialTypeSelected)
            {
                case SMaterial.MaterialType_Phong://phong
                    {
                        // EditMaterial runs only in mode 1, so the selection handler ignores this
                        // re-selection.
                        comboBoxMaterialType.SelectedIndex = 0;
                        SPhongMaterial mainPhongMaterial = _editedMaterial as SPhongMaterial;
                        if (MaterialModelData.MaterialTypes.Phong == _curMaterialModelData.MaterialType)
                        {
                            SPhongMaterial editPhongMaterial = _curMaterialModelData.PhongData._phongMaterial as SPhongMaterial;
                            _curMaterialModelData.PhongData.ClonePhongData(mainPhongMaterial, editPhongMaterial, _sviewControl);
                        }

                    }
                    break;

                case SMaterial.MaterialType_Pbr: //Pbr,physicMaterial
                    {
                        comboBoxMaterialType.SelectedIndex = 1;
                        SPhysicsMaterial mainPhysicsMaterial = _editedMaterial as SPhysicsMaterial;
                        if (MaterialModelData.MaterialTypes.Physical == _curMaterialModelData.MaterialType)
                        {
                            SPhysicsMaterial editPhysicalMaterial = _curMaterialModelData.PhysicalData._physicalMaterial as SPhysicsMaterial;
                            _curMaterialModelData.PhysicalData.ClonePhysicalData(mainPhysicsMaterial, editPhysicalMaterial, _sviewControl);
                        }

                    }
                    break;

                case SMaterial.MaterialType_MatCap: //MatCap
                    {
                        comboBoxMaterialType.SelectedIndex = 2;
                        SMatCapMaterial mainMatcapMaterial = _editedMaterial as SMatCapMaterial;
                        if (MaterialModelData.MaterialTypes.MatCap == _curMaterialModelData.MaterialType)
                        {
                            SMatCapMaterial editMatCapMaterial = _curMaterialModelData.MatCapData._matCapMaterial as SMatCapMaterial;
                            _curMaterialModelData.MatCapData.CloneMatCapData(mainMatcapMaterial, editMatCapMaterial, _sviewControl);
                        }

                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the library lists from the main view's library control and hands both
        /// collections to the dialog, so its thumbnails show the new or changed material.
        /// </summary>
        private void UpdateMaterialLibraryControl()
        {
            if (null == _materialLibraryDlg)
            {
                return;
            }

            // The cast expects MateriaLibrarylControl to be a TempSViewControlWindow. Its
            // InitControl runs before dataCollection and dataTemplateMaterialCollection are read.
            TempSViewControlWindow tempSViewControl = _sviewControl.MateriaLibrarylControl as TempSViewControlWindow;
            tempSViewControl.InitControl();

            _materialLibraryDlg.InitControl(tempSViewControl.dataCollection, tempSViewControl.dataTemplateMaterialCollection);
        }

        /// <summary>
        /// Discards the working material from the preview and clears the reference, so OK does
        /// nothing until InitControl runs again. The caller's material is unchanged because all
        /// edits went to a clone.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (null != _curMaterialModelData)
            {
                DeleteOriginMaterial(_curMaterialModelData);
                _curMaterialModelData = null;
            }
            this.Visibility = Visibility.Hidden;
            CloseFile();
        }

        /// <summary>
        /// The title-bar X behaves exactly like Cancel.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (null != _curMaterialModelData)
            {
                DeleteOriginMaterial(_curMaterialModelData);
                _curMaterialModelData = null;
            }
            this.Visibility = Visibility.Hidden;
            CloseFile();
        }

        private void comboBoxMaterialType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_curMaterialModelData == null)
            {
                return;
            }

            if (1 == _mode)
            {//如果是编辑材质，不允许改变材质类型
                return;
            }

            // Indices 0, 1 and 2 become Phong, Pbr and MatCap in CreateNewMaterial, matching the
            // item order in the XAML combo box.
            int typeIndex = comboBoxMaterialType.SelectedIndex;
            CreateNewMaterial(typeIndex);
        }

        /// <summary>
        /// Switching type keeps only the diffuse color and opacity; every other property starts at
        /// its default. For example, a Phong material with a red diffuse and opacity 0.5, switched
        /// to index 1, becomes a new material named Pbr, red, with opacity 0.5.
        /// </summary>
        private void CreateNewMaterial(int type)
        {
            SyriNex.Color diffuseColor = null;
            // If MaterialType matches no case, the new material receives a null diffuse color and
            // opacity 0.
            float opacity = 0f;

            switch (_curMaterialModelData.MaterialType)
            {
                case MaterialModelData.MaterialTypes.Phong:
                    SPhongMaterial tempPhongMaterial = _curMaterialModelData.PhongData._phongMaterial as SPhongMaterial;
                    diffuseColor = tempPhongMaterial.GetDiffuseColor();
                    opacity = tempPhongMaterial.GetOpacity();
                    break;
                case MaterialModelData.MaterialTypes.Physical:
                    SPhysicsMaterial tempPhysicalMaterial = _curMaterialModelData.PhysicalData._physicalMaterial as SPhysicsMaterial;
                    diffuseColor = tempPhysicalMaterial.GetDiffuseColor();
                    opacity = tempPhysicalMaterial.GetOpacity();
                    break;
                case MaterialModelData.MaterialTypes.MatCap:
                    SMatCapMaterial tempMatCapMaterial = _curMaterialModelData.MatCapData._matCapMaterial as SMatCapMaterial;
                    diffuseColor = tempMatCapMaterial.GetDiffuseColor();
                    opacity = tempMatCapMaterial.GetOpacity();
                    break;
            }

            // The old material is removed before the replacement is created, so the preview's
            // resource manager holds one working material at a time.
            DeleteOriginMaterial(_curMaterialModelData);

            // Only indices 0, 1 and 2 build a material.
            switch (type)
            {
                case 0:
                    {
                        SPhongMaterial phongMaterial = materialBallSViewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + RegisterMaterialID(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                        phongMaterial.SetDisplayName("Phong");
                        phongMaterial.SetDiffuseColor(diffuseColor);
                        phongMaterial.SetOpacity(opacity);
                        MaterialModelData phongData = new MaterialModelData(phongMaterial, materialBallSViewControl);
                        AddMaterialData(phongData);
                    }

                    break;
                case 1:
                    {
                        SPhysicsMaterial physicsMaterial = materialBallSViewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + RegisterMaterialID(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                        physicsMaterial.SetDisplayName("Pbr");
                        physicsMaterial.SetDiffuseColor(diffuseColor);
                        physicsMaterial.SetOpacity(opacity);
                        MaterialModelData physicalData = new MaterialModelData(physicsMaterial, materialBallSViewControl);
                        AddMaterialData(physicalData);
                    }

                    break;
                case 2:
                    {
                        SMatCapMaterial matCapMaterial = materialBallSViewControl.ResourceManager.GetOrCreateMaterial("material_matCap_" + RegisterMaterialID(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                        matCapMaterial.SetDisplayName("MatCap");
                        matCapMaterial.SetDiffuseColor(diffuseColor);
                        matCapMaterial.SetOpacity(opacity);
                        MaterialModelData matCapData = new MaterialModelData(matCapMaterial, materialBallSViewControl);
                        AddMaterialData(matCapData);
                    }

                    break;
            }
        }

        /// <summary>
        /// Finds the working material's resource name through its type-specific data and removes it
        /// from the preview control's resource manager only.
        /// </summary>
        private void DeleteOriginMaterial(MaterialModelData materialModelData)
        {
            string origineMaterialName = "";
            switch (materialModelData.MaterialType)
            {
                case MaterialModelData.MaterialTypes.Phong:
                    origineMaterialName = materialModelData.PhongData._phongMaterial.GetName();
                    break;
                case MaterialModelData.MaterialTypes.Physical:
                    origineMaterialName = materialModelData.PhysicalData._physicalMaterial.GetName();
                    break;
                case MaterialModelData.MaterialTypes.MatCap:
                    origineMaterialName = materialModelData.MatCapData._matCapMaterial.GetName();
                    break;
            }

            materialBallSViewControl.ResourceManager.RemoveMaterial(origineMaterialName);
        }

        /// <summary>
        /// The window is borderless (WindowStyle None in the XAML), so dragging the top label moves
        /// it. DragMove needs the left button held down, which this event provides.
        /// </summary>
        private void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }

}
