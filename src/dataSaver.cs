using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Writes and reads any type XmlSerializer can handle. Saving creates or overwrites the file and
/// returns the same object, and loading throws if the file does not exist.
/// </summary>
public class dataSaver {

    public static T Seialize<T>(string filename, T data)
    {
        using (FileStream stream = new FileStream(filename, FileMode.Create))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(stream, data);
        }

        return data;
    }

    public static T Deserialize<T>(string filename)
    {
        using (FileStream stream = new FileStream(filename, FileMode.Open))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(stream);
        }
    }

}
