// Stand-in for UWP's XAML parser behind Application.LoadComponent: builds a component's element tree from its XAML.
// Types by xmlns (the presentation namespace and "using:"), attributes to properties, attached properties to their
// owner's static Set method, event attributes to the component's handler of that name, x:Name to the component's names,
// children to Children or Content, property elements to their property.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Windows.UI.Xaml
{
    internal class XamlLoader
    {
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        private static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly string[] PlatformNamespaces =
        {
            "Windows.UI.Xaml", "Windows.UI.Xaml.Controls", "Windows.UI.Xaml.Controls.Primitives", "Windows.UI.Xaml.Media",
            "Windows.UI.Xaml.Media.Animation", "Windows.UI.Xaml.Media.Imaging", "Windows.UI.Xaml.Shapes"
        };

        private readonly FrameworkElement _component;

        public XamlLoader(FrameworkElement component)
        {
            _component = component;
        }

        public void Load(XElement root)
        {
            Fill(_component, root);
        }

        private object Create(XElement element)
        {
            var instance = Activator.CreateInstance(ResolveType(element.Name));
            Fill(instance, element);
            return instance;
        }

        private static Type ResolveType(XName name)
        {
            var namespaces = name.NamespaceName.StartsWith("using:") ? new[] { name.NamespaceName.Substring(6) } : PlatformNamespaces;
            return namespaces
                .SelectMany(ns => AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(ns + "." + name.LocalName)))
                .FirstOrDefault(type => type != null) ?? throw new InvalidOperationException("Unknown XAML type " + name);
        }

        private void Fill(object target, XElement element)
        {
            var type = target.GetType();
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                var name = attribute.Name.LocalName;
                if (attribute.Name.Namespace == XamlNamespace)
                {
                    if (name == "Name")
                        _component.Names[attribute.Value] = target;
                }
                else if (name.Contains('.'))
                {
                    // Attached properties are looked up only among the platform namespaces, so one
                    // declared in a using: namespace is not found, unlike UWP.
                    var owner = ResolveType(XName.Get(name.Split('.')[0], PresentationNamespace));
                    var setter = owner.GetMethod("Set" + name.Split('.')[1]);
                    setter.Invoke(null, new[] { target, Convert(attribute.Value, setter.GetParameters()[1].ParameterType) });
                }
                else if (type.GetEvent(name) is EventInfo eventInfo)
                {
                    var handler = _component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, _component, handler));
                }
                else
                {
                    var property = type.GetProperty(name);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            foreach (var child in element.Elements())
            {
                if (!child.Name.LocalName.Contains('.'))
                {
                    // UWP's parser uses the type's declared content property; here a child goes to
                    // Children when the type has that property and otherwise to Content, and text
                    // inside an element is never read.
                    var children = type.GetProperty("Children");
                    if (children != null)
                        ((IList)children.GetValue(target)).Add(Create(child));
                    else
                        type.GetProperty("Content").SetValue(target, Create(child));
                    continue;
                }
                var property = type.GetProperty(child.Name.LocalName.Split('.')[1]);
                var value = property.GetValue(target);
                foreach (var item in child.Elements())
                {
                    if (value is IDictionary dictionary)
                        dictionary.Add((string)item.Attribute(XamlNamespace + "Key") ?? (string)item.Attribute(XamlNamespace + "Name"), Create(item));
                    else if (value is IList list)
                        list.Add(Create(item));
                    else
                        property.SetValue(target, Create(item));
                }
            }
        }

        /// <summary>
        /// Markup extensions such as {Binding} or {StaticResource} are not evaluated, unlike UWP:
        /// attribute text is parsed as it stands, by enum name, as IConvertible, or by the type's
        /// static Parse(string).
        /// </summary>
        private static object Convert(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(object))
                return text;
            if (typeof(IConvertible).IsAssignableFrom(type))
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return type.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, new[] { typeof(string) })
                .Invoke(null, new object[] { text });
        }
    }
}
