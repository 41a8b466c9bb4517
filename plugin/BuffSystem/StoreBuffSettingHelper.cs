/*
 * Saves and loads BuffSystemSetting as XML with XmlSerializer. Read turns malformed or mismatched
 * XML into a null result, and Store replaces the file's whole contents.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace EF.BuffSystem
{
    public static class StoreBuffSettingHelper
    {
            public static void Store(string path, BuffSystemSetting Target)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(BuffSystemSetting));

                FileStream file = File.OpenWrite(path);
                file.Seek(0, SeekOrigin.Begin);
                // OpenWrite does not truncate an existing file, so without SetLength(0) a shorter
                // document would leave the old file's tail behind it and break the XML.
                file.SetLength(0);
                serializer.Serialize(file, Target);
                file.Flush();
                file.Close();
            }

            public static BuffSystemSetting Read(string path)
            {
                FileStream stream = new FileStream(path, FileMode.Open);
                XmlSerializer serializer = new XmlSerializer(typeof(BuffSystemSetting));
                BuffSystemSetting param;
                // Deserialize reports content errors as InvalidOperationException; errors from
                // opening the file are not caught here and reach the caller.
                try
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // Any DTD is rejected, and no external entities are resolved.
                    settings.ProhibitDtd = true;
                    settings.XmlResolver = null;
                    param = (BuffSystemSetting)serializer.Deserialize(XmlReader.Create(stream, settings));
                }
                catch (InvalidOperationException)
                {
                    param = null;
                }
                catch (XmlException)
                {
                    param = null;
                }
                finally
                {
                    stream.Close();
                }
                return param;
            }

        
    }
}
