/*
 * Stand-in for the XmlLayoutSerializer of the Xceed.Wpf.AvalonDock assembly (not available as a package).
 * Serialize writes the manager's layout tree as XML: one element per layout element, named by
 * its type, with its orientation, sizes, ContentId, Title and IsSelected as attributes; the
 * hidden anchorables go under a Hidden element. Deserialize builds a new tree from such XML,
 * hands each page of the old layout to the new anchorable with the same ContentId, and makes
 * the new tree the manager's layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    public class XmlLayoutSerializer
    {
        private const string HiddenName = "Hidden";

        private static readonly string[] PropertyNames = { "Orientation", "DockWidth", "DockHeight", "DockMinWidth", "DockMinHeight", "ContentId", "Title", "IsSelected" };

        private readonly DockingManager _manager;

        public XmlLayoutSerializer(DockingManager manager)
        {
            _manager = manager;
        }

        public void Serialize(TextWriter writer)
        {
            LayoutRoot root = _manager.Layout;
            XElement xml = Write(root);
            xml.Add(new XElement(HiddenName, root.Hidden.Select(Write)));
            xml.Save(writer);
        }

        public void Deserialize(TextReader reader)
        {
            XElement xml = XElement.Load(reader);
            LayoutRoot root = (LayoutRoot)Read(xml);
            XElement hidden = xml.Element(HiddenName);
            if (hidden != null)
            {
                foreach (XElement child in hidden.Elements())
                {
                    root.Hidden.Add((LayoutAnchorable)Read(child));
                }
            }

            // Pages stay with their ContentId: each leaves its old anchorable for the new one.
            LayoutRoot oldRoot = _manager.Layout;
            Dictionary<string, object> pages = new Dictionary<string, object>();
            if (oldRoot != null)
            {
                foreach (LayoutAnchorable anchorable in oldRoot.Descendents().OfType<LayoutAnchorable>().Concat(oldRoot.Hidden))
                {
                    if (anchorable.ContentId != null && anchorable.Content != null && !pages.ContainsKey(anchorable.ContentId))
                    {
                        pages.Add(anchorable.ContentId, anchorable.Content);
                        anchorable.Content = null;
                    }
                }
            }
            foreach (LayoutAnchorable anchorable in root.Descendents().OfType<LayoutAnchorable>().Concat(root.Hidden))
            {
                object page;
                if (anchorable.ContentId != null && pages.TryGetValue(anchorable.ContentId, out page))
                {
                    anchorable.Content = page;
                    pages.Remove(anchorable.ContentId);
                }
            }
            _manager.Layout = root;
        }

        private static XElement Write(LayoutElement element)
        {
            XElement xml = new XElement(element.GetType().Name);
            foreach (string name in PropertyNames)
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(element)[name];
                object value = property == null ? null : property.GetValue(element);
                if (value != null)
                {
                    xml.SetAttributeValue(name, property.Converter.ConvertToInvariantString(value));
                }
            }
            xml.Add(element.Items.Select(Write));
            return xml;
        }

        private static LayoutElement Read(XElement xml)
        {
            Type type = typeof(LayoutElement).Assembly.GetType(typeof(LayoutElement).Namespace + "." + xml.Name.LocalName);
            if (type == null || !typeof(LayoutElement).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new InvalidDataException("Unknown layout element " + xml.Name.LocalName);
            }
            LayoutElement element = (LayoutElement)Activator.CreateInstance(type);
            foreach (XAttribute attribute in xml.Attributes())
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(element)[attribute.Name.LocalName];
                if (property != null && !property.IsReadOnly)
                {
                    property.SetValue(element, property.Converter.ConvertFromInvariantString(attribute.Value));
                }
            }

            List<LayoutElement> children = xml.Elements().Where(e => e.Name.LocalName != HiddenName).Select(Read).ToList();
            LayoutRoot root = element as LayoutRoot;
            if (root != null)
            {
                root.RootPanel = children.OfType<LayoutPanel>().FirstOrDefault();
            }
            else if (element is LayoutAnchorablePane)
            {
                foreach (LayoutAnchorable child in children)
                {
                    ((LayoutAnchorablePane)element).Children.Add(child);
                }
            }
            else if (element is LayoutGroup<LayoutElement>)
            {
                foreach (LayoutElement child in children)
                {
                    ((LayoutGroup<LayoutElement>)element).Children.Add(child);
                }
            }
            return element;
        }
    }
}
