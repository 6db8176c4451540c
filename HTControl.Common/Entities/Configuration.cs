using System.IO;
using System.Xml.Serialization;

namespace HTControl.Common.Entities
{
    public static class Configuration
    {
        /// <summary>
        /// Reads a .prfl file, a GearBoxProfile written with XmlSerializer.
        /// </summary>
        public static GearBoxProfile OpenProfile(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GearBoxProfile));
            using (TextReader reader = new StreamReader(path))
            {
                return (GearBoxProfile)serializer.Deserialize(reader);
            }
        }
    }
}
