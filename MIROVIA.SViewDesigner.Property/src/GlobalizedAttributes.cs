/*
 * Category, display name and category order of the property-grid fields, given as language keys
 * and shown in the current language (ControlResource.FindString; the key itself when no
 * dictionary holds it).
 */
using System;
using System.ComponentModel;
using MIROVIA.SView.Base.Utils;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 多语言的属性分类
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedCategoryAttribute : CategoryAttribute
    {
        public GlobalizedCategoryAttribute(string resourceKey)
            : base(resourceKey)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return ControlResource.FindString(value);
        }
    }

    /// <summary>
    /// 多语言的属性显示名称
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public GlobalizedDisplayNameAttribute(string resourceKey)
            : base(resourceKey)
        {
        }

        public override string DisplayName
        {
            get { return ControlResource.FindString(DisplayNameValue); }
        }
    }

    /// <summary>
    /// 多语言的分类顺序
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class GlobalizedCategoryOrderAttribute : CategoryOrderAttribute
    {
        public GlobalizedCategoryOrderAttribute(string resourceKey, int order)
            : base(resourceKey, order)
        {
        }

        public override string Category
        {
            get { return ControlResource.FindString(CategoryValue); }
        }
    }
}
