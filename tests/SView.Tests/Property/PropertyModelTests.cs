using System.ComponentModel;
using System.Linq;
using MIROVIA.SViewDesigner.Property;
using Xunit;

namespace SView.Tests.Property
{
    /// <summary>
    /// The property objects the property page shows for a selection (ModelProperty, HotspotProperty,
    /// LightProperty, MeasureProperty) each hold the WPF view control and cannot load under Mono. What
    /// loads is the dynamic-property mechanism that PropertyListener and the property-item editor use
    /// for a model's own properties and its user-defined attributes; here it extends a plain class.
    /// </summary>
    public class PropertyModelTests
    {
        public class Target
        {
            public string objectName { get; set; }
        }

        [Fact]
        public void DynamicProperties_ListedWithTheObject_EditKept_RemovedByNameAndCategory()
        {
            DynamicPropertyManager<Target> manager = new DynamicPropertyManager<Target>();
            Target target = new Target();

            // As PropertyListener adds a model property (read-only) and the editor a user property (writable).
            manager.Properties.Add(DynamicPropertyManager<Target>.CreateProperty("Material", "Steel", t => "Steel",
                new System.Attribute[] { new CategoryAttribute("Model"), new ReadOnlyAttribute(true) }));
            manager.Properties.Add(DynamicPropertyManager<Target>.CreateProperty<Target, string>("Owner", "", t => "",
                new System.Attribute[] { new CategoryAttribute("User"), new ReadOnlyAttribute(false) }));

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(target);
            Assert.NotNull(properties["objectName"]);
            Assert.Equal("Steel", properties["Material"].GetValue(target));
            Assert.True(properties["Material"].IsReadOnly);
            Assert.False(properties["Owner"].IsReadOnly);

            properties["Owner"].SetValue(target, "Smith");
            Assert.Equal("Smith", TypeDescriptor.GetProperties(target)["Owner"].GetValue(target));

            // The editor deletes a user property by its name within the user category.
            manager.RemovePropertyByKey("Owner", "Model");
            Assert.NotNull(TypeDescriptor.GetProperties(target)["Owner"]);
            manager.RemovePropertyByKey("Owner", "User");
            Assert.Null(TypeDescriptor.GetProperties(target)["Owner"]);

            // A new selection starts from none.
            manager.RemoveAllProperties();
            Assert.DoesNotContain(TypeDescriptor.GetProperties(target).Cast<PropertyDescriptor>(), p => p.Name == "Material");
        }
    }
}
