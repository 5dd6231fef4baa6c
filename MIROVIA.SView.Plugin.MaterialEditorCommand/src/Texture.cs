/*
 * One texture slot of a material as the property grid shows it (the Value of the picker editors):
 * the file the map was made from, its picture, and its scale (with the labels the scale editor
 * shows). The editors change the object in place: they write FilePath (a picked file, or the text
 * Delete to remove the map), so the material data that made the object hears of it through
 * FilePathChanged and puts the change on the material.
 */
using System;
using System.Windows.Media.Imaging;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class Texture
    {
        /// <summary>
        /// FilePath 的值为此文本时表示删除贴图
        /// </summary>
        public const string DeletePath = "Delete";

        private string _filePath = "";

        /// <summary>
        /// 贴图文件路径
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                if (FilePathChanged != null)
                {
                    FilePathChanged(this);
                }
            }
        }

        /// <summary>
        /// 贴图图片
        /// </summary>
        public BitmapImage Image { get; set; }

        public float ScaleX { get; set; }

        public float ScaleY { get; set; }

        /// <summary>
        /// 缩放编辑框前的标签
        /// </summary>
        public string ControlNameX { get; set; }

        public string ControlNameY { get; set; }

        /// <summary>
        /// 路径改变（选择了图片或删除了贴图）
        /// </summary>
        public event Action<Texture> FilePathChanged;
    }
}
