/*
 * Looks up the xp needed and the displayed level number for the player's saved level in the
 * PlayerLevels XML bundled in Resources, and stores them in xpNeeded and levelNo.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using System.Linq;

public class PlayerLevels : MonoBehaviour
{
    int size;
    public int xpNeeded;
    public int levelNo;
    /// <summary>
    /// Reads an XML file at persistentDataPath + file + .xml when present, with the same lookup as
    /// the bundled data.
    /// </summary>
    void checkFileExists(string file)
    {
        if (File.Exists(getPath(file) + ".xml"))
        {
            readingData(File.ReadAllText((getPath(file) + ".xml")));
        }

    }
    string getPath(string name)
    {
        return Application.persistentDataPath + name;
    }
    string GetiPhoneDocumentsPath()
    {
        // Strip "/Data" from path 
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // Strip application name 
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents";
    }
    void Start()
    {
        TextAsset dataAsset = Resources.Load("CustomData/PlayerLevels") as TextAsset;
        readingData(dataAsset.text);
    }
    /// <summary>
    /// Searches the children of the last child of the document's last top-level node for the
    /// element named xp_ plus curr_lvl; for example, curr_lvl 4 matches xp_4. It then reads that
    /// element's xp_need and player_level values. If no element matches, both fields keep their
    /// earlier values. A missing curr_lvl key reads as 0, so xp_0 is sought.
    /// </summary>
    void readingData(string file)
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.LoadXml(file);
        XmlNode rootNode = document.LastChild.LastChild;

        int child = rootNode.ChildNodes.Count;
        for (int i = 0; i < child; i++)
        {

            XmlNode level = rootNode.ChildNodes.Item(i);

            if (level.Name.Equals("xp_" + PlayerPrefs.GetInt("curr_lvl").ToString()))
            {
                int levelChild = level.ChildNodes.Count;
                for (int j = 0; j < levelChild; j++)
                {
                    XmlNode node = level.ChildNodes.Item(j);
                    if (node.Name == "xp_need")
                    {
                        xpNeeded = int.Parse(node.InnerText);
                    }
                    else if (node.Name == "player_level")
                    {
                        levelNo = int.Parse(node.InnerText);
                    }

                }

            }

        }

    }


}
