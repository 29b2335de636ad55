// Stand-in for the host program's SDK: information kept in a saved document file (its preview picture).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Linq;

namespace DRAVEVIO.Robotics.RobotStudio
{
    // The document files written here are XML (e.g. component libraries); the preview is a PNG
    // kept in their <Preview> element.
    public class DocumentInfo
    {
        private readonly string _path;

        private DocumentInfo(string path)
        {
            _path = path;
        }

        public static DocumentInfo FromFile(string path)
        {
            string fullPath = Path.GetFullPath(path);
            if (!File.Exists(fullPath))
            {
                throw new FileNotFoundException("Document not found.", path);
            }
            XDocument.Load(fullPath);
            return new DocumentInfo(fullPath);
        }

        // Reading gives the stored picture or null; setting writes it into the file (null removes it).
        public Image Preview
        {
            get
            {
                XElement preview = XDocument.Load(_path).Root.Element("Preview");
                if (preview == null)
                {
                    return null;
                }
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(preview.Value)))
                {
                    return new Bitmap(Image.FromStream(stream));
                }
            }
            set
            {
                XDocument document = XDocument.Load(_path);
                XElement preview = document.Root.Element("Preview");
                if (preview != null)
                {
                    preview.Remove();
                }
                if (value != null)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        value.Save(stream, ImageFormat.Png);
                        document.Root.Add(new XElement("Preview", Convert.ToBase64String(stream.ToArray())));
                    }
                }
                document.Save(_path);
            }
        }
    }
}
