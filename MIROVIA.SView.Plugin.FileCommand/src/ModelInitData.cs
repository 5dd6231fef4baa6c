/*
 * Supplies the root data for the model tree. The parameterless constructor builds an expanded root
 * node with a fixed name and an icon, holding one expanded child node. The child's name comes from
 * ControlResource.FindString with the key "Model_Assembly", and its Mark is "Assembly". Icons are
 * BitmapImages loaded from a pack URI, made by joining a base with a relative path. Children live
 * in ItemList, and Add appends to whichever list ItemList currently holds.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows;
using System.ComponentModel;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class ModelInitData
    {
        /// <summary>
        /// SetIcon appends a path beginning with "/", so "/Images/icon_asm.png" becomes
        /// ".../FileCommand;Component/Images/icon_asm.png".
        /// </summary>
        private string imageUrl = "pack://application:,,,/FileCommand;Component";
        private bool _isVisible = false;
        private bool _isShow = false;
        private System.Windows.Media.Imaging.BitmapImage _iconImage;
        private bool _isExpanded;
        public string Name { get; set; }
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }
        public bool IsShow
        {
            get
            {
                return _isShow;
            }
            set
            {
                _isShow = value;
            }
        }
        /// <summary>
        /// Stays null until SetIcon runs, and the two-argument constructor never calls it.
        /// </summary>
        public Object Icon
        {
            get
            {
                return _iconImage;
            }
        }
        private List<ModelInitData> itemList = new List<ModelInitData>();
        /// <summary>
        /// Replacing the list through the setter means later Add calls go into the new list.
        /// </summary>
        public List<ModelInitData> ItemList
        {
            get
            {
                return itemList;
            }
            set
            {
                itemList = value;
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }

        }

        public string Mark { get; set; }

        /// <summary>
        /// The visible flag goes into IsShow, not IsVisible, and IsExpanded stays false.
        /// </summary>
        public ModelInitData(string name, bool visible)
        {
            Name = name;
            IsShow = visible;
            Mark = "";
        }
        public void Add(ModelInitData InitData)
        {
            itemList.Add(InitData);
        }

        public ModelInitData()
        {
            Name = "模型";
            Mark = "";
            IsExpanded = true;
            SetIcon("/Images/icon_asm.png");
            // The two-argument constructor is used here, so the child gets no children of its own;
            // the parameterless one would call itself endlessly.
            ModelInitData asmData = new ModelInitData(ControlResource.FindString("Model_Assembly"), false);
            asmData.SetIcon("/Images/icon_asm.png");
            asmData.Mark = "Assembly";
            asmData.IsExpanded = true;
            Add(asmData);
            
        }

        public void SetIcon(string ImageUri)
        {
            _iconImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageUrl + ImageUri, UriKind.Absolute));
        }
    }
}
