/*
 * Loads an XML text asset from Resources and deserializes it into the requested type with
 * XmlSerializer.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public class XMLImporter : MonoBehaviour
{
    public static T GetXmlTable<T>(string XmlDocPath, string XmlDocName)
    {
        // The path is folder and name without an extension; if nothing is found, the as cast gives
        // null and reading .text later throws NullReferenceException.
        TextAsset _TextAsset = Resources.Load(string.Format("{0}/{1}", XmlDocPath, XmlDocName)) as TextAsset;
        return ImportTextAsset<T>(_TextAsset);
    }

    static T ImportTextAsset<T>(TextAsset _TextAsset)
    {
        return ImportTextAssetText<T>(_TextAsset.text);
    }

    public static T ImportTextAssetText<T>(string _TextAsset)
    {
        // Round-trips the string through UTF-8 bytes and a StreamReader, then hands the text to
        // the XML reader as a StringReader.
        byte[] _Data = Encoding.UTF8.GetBytes(_TextAsset);

        StreamReader stream_0 = new StreamReader(new MemoryStream(_Data));
        StringReader stream_1 = new StringReader(stream_0.ReadToEnd());

        XmlReaderSettings settings_0 = new XmlReaderSettings();
        // With no resolver, external resources such as DTDs are not fetched.
        settings_0.XmlResolver = null;
        XmlReader reader_0 = XmlReader.Create(stream_1, settings_0);

        XmlSerializer serializer_0 = new XmlSerializer(typeof(T));
        // If the root element does not match T's XML mapping, Deserialize throws
        // InvalidOperationException.
        T result = (T)serializer_0.Deserialize(reader_0);

        reader_0.Close();

        stream_0.Close();
        stream_0.Dispose();
        stream_0 = null;

        stream_1.Close();
        stream_1.Dispose();
        stream_1 = null;

        return result;
    }
}
