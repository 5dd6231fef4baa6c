/*
 * Properties added to a type at run time, for the property grid: the model's own properties
 * (SProperties) and the user-defined attributes that PropertyListener and the property-item
 * editor list under ModelProperty. The manager registers a type description provider for
 * TTarget, so TypeDescriptor.GetProperties of any TTarget object returns the class's own
 * properties followed by those in Properties. A dynamic property keeps the value it is given
 * (or later set); the getter answers until a value is set. Setting one tells the object
 * (PropertyData.OnPropertyChanged) under the property's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 动态属性管理器
    /// </summary>
    public class DynamicPropertyManager<TTarget>
    {
        private readonly List<PropertyDescriptor> _properties = new List<PropertyDescriptor>();

        public DynamicPropertyManager()
        {
            TypeDescriptor.AddProvider(new DynamicTypeDescriptionProvider(TypeDescriptor.GetProvider(typeof(TTarget)), _properties), typeof(TTarget));
        }

        /// <summary>
        /// 动态属性列表
        /// </summary>
        public List<PropertyDescriptor> Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// 删除全部动态属性
        /// </summary>
        public void RemoveAllProperties()
        {
            _properties.Clear();
        }

        /// <summary>
        /// 按名称和分类删除动态属性
        /// </summary>
        public void RemovePropertyByKey(string name, string category)
        {
            _properties.RemoveAll(p => p.Name == name && p.Category == category);
        }

        public static PropertyDescriptor CreateProperty<TPropertyType>(string name, TPropertyType value, Func<TTarget, TPropertyType> getHandler, Attribute[] attributes)
        {
            return CreateProperty<TTarget, TPropertyType>(name, value, getHandler, attributes);
        }

        public static PropertyDescriptor CreateProperty<TTargetType, TPropertyType>(string name, TPropertyType value, Func<TTargetType, TPropertyType> getHandler, Attribute[] attributes)
        {
            return new DynamicPropertyDescriptor<TTargetType, TPropertyType>(name, value, getHandler, attributes);
        }

        private class DynamicTypeDescriptionProvider : TypeDescriptionProvider
        {
            private readonly List<PropertyDescriptor> _properties;

            public DynamicTypeDescriptionProvider(TypeDescriptionProvider parent, List<PropertyDescriptor> properties)
                : base(parent)
            {
                _properties = properties;
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return new DynamicTypeDescriptor(base.GetTypeDescriptor(objectType, instance), _properties);
            }
        }

        private class DynamicTypeDescriptor : CustomTypeDescriptor
        {
            private readonly List<PropertyDescriptor> _properties;

            public DynamicTypeDescriptor(ICustomTypeDescriptor parent, List<PropertyDescriptor> properties)
                : base(parent)
            {
                _properties = properties;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                IEnumerable<PropertyDescriptor> own = base.GetProperties(attributes).Cast<PropertyDescriptor>();
                IEnumerable<PropertyDescriptor> added = _properties.Where(p => attributes == null || p.Attributes.Contains(attributes));
                return new PropertyDescriptorCollection(own.Concat(added).ToArray(), true);
            }
        }
    }

    /// <summary>
    /// 动态属性
    /// </summary>
    public class DynamicPropertyDescriptor<TTargetType, TPropertyType> : PropertyDescriptor
    {
        private readonly Func<TTargetType, TPropertyType> _getHandler;
        private TPropertyType _value;
        private bool _bValueSet;

        public DynamicPropertyDescriptor(string name, TPropertyType value, Func<TTargetType, TPropertyType> getHandler, Attribute[] attributes)
            : base(name, attributes)
        {
            _value = value;
            _getHandler = getHandler;
            _bValueSet = getHandler == null;
        }

        public override Type ComponentType
        {
            get { return typeof(TTargetType); }
        }

        public override Type PropertyType
        {
            get { return typeof(TPropertyType); }
        }

        public override bool IsReadOnly
        {
            get { return Attributes.Contains(ReadOnlyAttribute.Yes); }
        }

        public override object GetValue(object component)
        {
            if (!_bValueSet && component is TTargetType)
            {
                return _getHandler((TTargetType)component);
            }
            return _value;
        }

        public override void SetValue(object component, object value)
        {
            _value = (TPropertyType)value;
            _bValueSet = true;
            OnValueChanged(component, EventArgs.Empty);
            PropertyData data = component as PropertyData;
            if (data != null)
            {
                data.OnPropertyChanged(Name);
            }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
