// Stand-in for the host program's SDK: a library file holding one component (name, placement, look, held components, part bodies) as XML.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    // File: <ComponentLibrary><Component type name matrix visible color detectable [opacity]> with
    // <Body> elements (parts) and nested <Component> elements (groups), optionally <Preview>.
    public class GraphicComponentLibrary
    {
        private readonly bool _readOnly;
        private string _path;

        internal GraphicComponentLibrary(GraphicComponent root, string path, bool readOnly)
        {
            RootComponent = root;
            _path = path;
            _readOnly = readOnly;
        }

        public GraphicComponent RootComponent { get; private set; }

        // Reads the library file; a read-only library cannot be saved over its own file.
        public static GraphicComponentLibrary Load(string path, bool readOnly)
        {
            string fullPath = Path.GetFullPath(path);
            XElement root = XDocument.Load(fullPath).Root;
            XElement component = root != null && root.Name == "ComponentLibrary" ? root.Element("Component") : null;
            if (component == null)
            {
                throw new InvalidDataException("Not a component library file: " + path);
            }
            return new GraphicComponentLibrary(ReadComponent(component), fullPath, readOnly);
        }

        // Writes the root component (and what it holds) to path, which becomes the library's file.
        public void SaveAs(string path)
        {
            string fullPath = Path.GetFullPath(path);
            if (_readOnly && string.Equals(fullPath, _path, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("The library was opened read-only: " + path);
            }
            new XDocument(new XElement("ComponentLibrary", WriteComponent(RootComponent))).Save(fullPath);
            _path = fullPath;
        }

        private static XElement WriteComponent(GraphicComponent component)
        {
            if (component.GetType().GetConstructor(Type.EmptyTypes) == null)
            {
                throw new NotSupportedException("A " + component.GetType().Name + " cannot be kept in a library.");
            }
            XElement element = new XElement("Component",
                new XAttribute("type", component.GetType().FullName),
                new XAttribute("name", component.Name ?? string.Empty),
                new XAttribute("matrix", WriteMatrix(component.Transform.Matrix)),
                new XAttribute("visible", component.Visible),
                new XAttribute("color", component.Color.ToArgb()),
                new XAttribute("detectable", component.Detectable));
            Part part = component as Part;
            if (part != null)
            {
                element.Add(new XAttribute("opacity", Number(part.Opacity)));
                foreach (Body body in part.Bodies)
                {
                    element.Add(body.ToXml());
                }
            }
            IHasGraphicComponents holder = component as IHasGraphicComponents;
            if (holder != null)
            {
                foreach (GraphicComponent child in holder.GraphicComponents)
                {
                    element.Add(WriteComponent(child));
                }
            }
            return element;
        }

        private static GraphicComponent ReadComponent(XElement element)
        {
            Type type = typeof(GraphicComponent).Assembly.GetType((string)element.Attribute("type"));
            if (type == null || !typeof(GraphicComponent).IsAssignableFrom(type))
            {
                throw new InvalidDataException("Unknown component type " + (string)element.Attribute("type"));
            }
            GraphicComponent component = (GraphicComponent)Activator.CreateInstance(type);
            component.Name = (string)element.Attribute("name");
            component.Transform.Matrix = ReadMatrix((string)element.Attribute("matrix"));
            component.Color = Color.FromArgb((int)element.Attribute("color"));
            Part part = component as Part;
            if (part != null)
            {
                foreach (XElement bodyElement in element.Elements("Body"))
                {
                    part.Bodies.Add(Body.FromXml(bodyElement));
                }
                part.Opacity = ReadNumber((string)element.Attribute("opacity"));
            }
            IHasGraphicComponents holder = component as IHasGraphicComponents;
            if (holder != null)
            {
                foreach (XElement childElement in element.Elements("Component"))
                {
                    holder.GraphicComponents.Add(ReadComponent(childElement));
                }
            }
            component.Visible = (bool)element.Attribute("visible");
            component.Detectable = (bool)element.Attribute("detectable");
            return component;
        }

        // The rotation columns and the translation: twelve numbers.
        internal static string WriteMatrix(Matrix4 m)
        {
            return WritePoints(new[] { new Vector3(m.x), new Vector3(m.y), new Vector3(m.z), m.Translation });
        }

        internal static Matrix4 ReadMatrix(string text)
        {
            Vector3[] v = ReadPoints(text);
            return new Matrix4(v[0], v[1], v[2], v[3]);
        }

        // Points as "x y z" groups separated by ';'.
        internal static string WritePoints(Vector3[] points)
        {
            string[] parts = new string[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                parts[i] = Number(points[i].x) + " " + Number(points[i].y) + " " + Number(points[i].z);
            }
            return string.Join(";", parts);
        }

        internal static Vector3[] ReadPoints(string text)
        {
            string[] parts = text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            Vector3[] points = new Vector3[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                string[] c = parts[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                points[i] = new Vector3(ReadNumber(c[0]), ReadNumber(c[1]), ReadNumber(c[2]));
            }
            return points;
        }

        internal static string Number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        internal static double ReadNumber(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
