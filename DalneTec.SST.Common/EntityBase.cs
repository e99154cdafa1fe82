namespace DalneTec.SST.Common
{
    #region using directives
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    #endregion

    /// <summary>
    /// Base of every configuration document: XML (de)serialization through XmlSerializer
    /// and property change notification.
    /// </summary>
    [Serializable()]
    public abstract class EntityBase<T> : INotifyPropertyChanged where T : class, INotifyPropertyChanged
    {
        private static XmlSerializer serializer;

        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(T));
                }
                return serializer;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Serializes the current object into an XML string
        /// </summary>
        public virtual string Serialize()
        {
            using (StringWriter writer = new StringWriter())
            {
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Deserializes an XML string into an object
        /// </summary>
        public static T Deserialize(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)Serializer.Deserialize(XmlReader.Create(reader));
            }
        }

        /// <summary>
        /// Serializes the current object into a file
        /// </summary>
        public virtual void SaveToFile(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                Serializer.Serialize(stream, this);
            }
        }

        /// <summary>
        /// Deserializes an object from a file
        /// </summary>
        public static T LoadFromFile(string fileName)
        {
            return Deserialize(File.ReadAllText(fileName));
        }
    }
}
