/*
 * Saves and loads levels as XML text produced by XmlSerializer, passing that text between steps
 * through the static sData. SaveLevel serializes the level, picks a folder by device type, and
 * CreateXML writes it under a Levels subfolder, either over the current file or under a new
 * numbered name, then records the name in Global.sCurrentFile. LoadLevel reads from that same
 * folder, while LoadLevel_Game reads bundled Resources from a chapter or challenge folder. Both
 * deserialize to the runtime type of Global.activeLevel, so that must be set before loading.
 */
using System.Text;
using UnityEngine;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace Assets.Scripts
{
    public class Level_IO
    {
        /// <summary>
        /// Shared by all calls: the folder, the last file name and the XML text of the latest save
        /// or load.
        /// </summary>
        static string sFileLocation;
        static string sFileName;
        static string sData;
        public Level_IO()
        {
        }
        public static void SaveLevel(object level)
        {
            sData = SerializeObject(level);
            // Handheld devices use Application.dataPath and others persistentDataPath; LoadLevel
            // makes the same choice so it reads where SaveLevel wrote.
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                sFileLocation = Application.dataPath;
            }
            else
            {
                sFileLocation = Application.persistentDataPath;
            }
            CreateXML(Global.sUserID, sFileLocation + "/Levels/");
        }
        public static object LoadLevel_Game(string filename)
        {
            TextAsset level_xml = null;
            // LevelType 0 reads from the chapter folder and 1 from the challenge folder, e.g.
            // chapter 2 and name L1 give Levels/Chapter2/L1.
            if(Global.LevelType == 0)
            {
                level_xml = (TextAsset)Resources.Load("Levels/Chapter" + Global.selectedChapter + "/" + filename, typeof(TextAsset));
            }
            else if(Global.LevelType == 1)
            {
                level_xml = (TextAsset)Resources.Load("Levels/Challenge" + Global.selectedChapter + "/" + filename, typeof(TextAsset));
            }
            
            sData = level_xml.ToString();
            // The target type comes from the active level object, not from the file.
            object level = DeserializeObject(sData, Global.activeLevel.GetType());
            return level;
        }
        public static object LoadLevel(string filename)
        {
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                sFileLocation = Application.dataPath;
            }
            else
            {
                sFileLocation = Application.persistentDataPath;
            }
            LoadXML(sFileLocation + "/Levels/"+filename);
            object level = null;
            // An empty file leaves the result null instead of being handed to the serializer.
            if (sData.ToString() != string.Empty)
            {
                level = DeserializeObject(sData, Global.activeLevel.GetType());
            }
            return level;

        }
        //-------------------------------------------------
        // Load XML
        //-------------------------------------------------
        static void LoadXML(string sFilePath)
        {
            // Reads the whole file into sData; File.OpenText throws if the path does not exist.
            StreamReader r = File.OpenText(sFilePath);
            string _info = r.ReadToEnd();
            r.Close();
            sData = _info;
        }

        //-------------------------------------------------
        // Create XML
        //-------------------------------------------------
        static void CreateXML(string userID, string filelocation)
        {
            // "None" means no file has been saved yet in this session, so a fresh numbered name is
            // used starting at 1.
            if (Global.sCurrentFile == "None")
            {
                sFileName = userID + "_1.xml";                
            }
            else
            {
                sFileName = Global.sCurrentFile;
            }

            StreamWriter writer;
            FileInfo t = new FileInfo(filelocation + sFileName);
            // Creates the Levels folder if needed so CreateText can open the file.
            t.Directory.Create();
            Debug.Log("Save Filename : " + filelocation + sFileName);
            if (!t.Exists)
            {
                Debug.Log("Save new");
                writer = t.CreateText();
            }
            else
            {
                Debug.Log("File exists.. : " + sFileName);
                if(Global.sCurrentFile == "None")
                {
                    Debug.Log("Save new");
                    // Tries higher numbers until a free one is found, e.g. with user_1.xml and
                    // user_2.xml present it writes user_3.xml.
                    int i = 1;
                    while (t.Exists)
                    {
                        i++;
                        sFileName = userID + "_" + i + ".xml";
                        t = new FileInfo(filelocation + sFileName);
                    }                    
                    writer = t.CreateText();
                }
                else
                {
                    Debug.Log("File exists");
                    // A save to the current file replaces its contents.
                    t.Delete();
                    writer = t.CreateText();
                }
            }
            writer.Write(sData);
            writer.Close();

            // Remembered so the next save goes to this same file.
            Global.sCurrentFile = sFileName;
            Debug.Log("File written : " + filelocation + sFileName);               

       }

        // Deserialize an xml string into an exact duplica
        static object DeserializeObject(string pXmlizedString, System.Type type)
        {
            XmlSerializer xs = new XmlSerializer(type);
            MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            return xs.Deserialize(memoryStream);
        }

        // Converts an object to an xml string 
        static string SerializeObject(object pObject)
        {
            string XmlizedString = null;
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer xs = new XmlSerializer(pObject.GetType());
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            xs.Serialize(xmlTextWriter, pObject);
            // Reads back the bytes written through the writer's base stream and decodes them as
            // UTF-8.
            memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
            XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            return XmlizedString;
        }

        // byte array to string
        public static string UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return constructedString;
        }

        // string to byte array
        public static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            // Encodes the XML text as UTF-8 bytes for the MemoryStream the serializer reads from.
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
    }
}
