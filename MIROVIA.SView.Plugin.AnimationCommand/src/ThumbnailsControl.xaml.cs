/*
 * Describes one image by internal name, display name and file path. The static observable
 * collection is shared by all instances rather than held per object, and it notifies bindings when
 * items are added or removed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class ImageInfo
    {
        public ImageInfo(String name, String showName, String imagePath)
        {
            this.imgName = name;
            this.showImgName = showName;
            this.imgPath = imagePath;
        }
        public String imgName { get; set; }
        public String showImgName { get; set; }
        public String imgPath { get; set; }
        public static ObservableCollection<ImageInfo> Images { get; set; }
    }
}
