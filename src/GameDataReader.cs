/*
 * Loads two XML text assets from Resources and turns them into plain object trees: seasons holding
 * series holding levels, and stores holding guns. Awake keeps the first instance alive across
 * scene loads and parses both files at once, so the lists are filled before scripts in the loaded
 * scene run their Start methods. Each nested class builds itself from one XmlNode and then builds
 * its own children, so the nesting of the XML sets the shape of the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using UnityEngine.UI;
using System;

public class GameDataReader : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this instance and the scene: the first GameDataReader to wake sets it
    /// and survives scene changes, and any later copy destroys its own GameObject.
    /// </summary>
    static bool isLoaded = false;
    /// <summary>
    /// Filled by ReadingSeason in document order; UIManager.DrawUI searches it by season name.
    /// </summary>
    public List<Seasons> AllSeason;
    public List<GunStore> AllGuns;
	TextAsset GameData;
	TextAsset GunStoreData;

    void Awake()
	{
		if (!isLoaded) {
			isLoaded = true;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Destroy (this.gameObject);
		}
        // Paths are relative to a Resources folder and leave out the file extension. A missing
        // asset makes the cast yield null, and that file is then skipped.
        GameData = Resources.Load("CustomData/GameData") as TextAsset;
		GunStoreData = Resources.Load("CustomData/GunStore") as TextAsset;
        if (GameData != null)
        {
            ReadingSeason(GameData.text);
        }
		if (GunStoreData != null)
		{
			ReadingGunStore(GunStoreData.text);
		}
    }
	void ReadingSeason(string file)
    {
        XmlDocument xmldata = new XmlDocument();
        xmldata.LoadXml(file);

        // Seasons are read as the children of the last child of the document's last node. Every
        // child node in that container is taken as a season, including any comment nodes.
        XmlNode n = xmldata.LastChild.LastChild;

        AllSeason = new List<Seasons>();
        for (int i = 0; i < n.ChildNodes.Count; i++)
        {
            XmlNode seasonNode = n.ChildNodes.Item(i);
            Seasons s = new Seasons(seasonNode);
            print(s.Name);
            AllSeason.Add(s);
        }
    }
	void ReadingGunStore(string file)
	{
		XmlDocument xmldata = new XmlDocument();
		xmldata.LoadXml(file);

		// Follows the same layout rule as ReadingSeason: each child of the last node's last child
		// is one store.
		XmlNode n = xmldata.LastChild.LastChild;

		AllGuns = new List<GunStore>();
		for (int i = 0; i < n.ChildNodes.Count;i++)
		{
			XmlNode storeNode = n.ChildNodes.Item(i);
			AllGuns.Add(new GunStore(storeNode));
		}
	}

	/// <summary>
	/// A store is named after its XML element, and each of its child elements becomes one MyGuns,
	/// in document order.
	/// </summary>
	[Serializable]
	public class GunStore
	{
		public string Name;
		public List<MyGuns> listOfGuns;
		public GunStore(XmlNode StoreNode)
		{
			listOfGuns = new List<MyGuns> ();
			Name = StoreNode.Name;
			for (int i = 0; i < StoreNode.ChildNodes.Count; i++)
			{
				XmlNode gunNode = StoreNode.ChildNodes.Item(i);
				MyGuns gun = new MyGuns (gunNode);
				listOfGuns.Add (gun);
			}
		}
	}
	/// <summary>
	/// Fields are filled by matching child element names. Unknown elements are ignored, and a
	/// missing element leaves its default of null or 0. A repeated element keeps the last value.
	/// Non-numeric text in a numeric element makes int.Parse throw, which stops the whole load.
	/// </summary>
	[Serializable]
	public class MyGuns
	{
		public string Name;
		public string PriceType;
		public int Price;
		public int Clip;
		public int Accuracy;
		public int Damage;
		public int Range;
		public MyGuns(XmlNode gunNode)
		{
			for (int j = 0; j < gunNode.ChildNodes.Count; j++)
			{
				XmlNode gunElementNode = gunNode.ChildNodes.Item(j);
				if (gunElementNode.Name.Equals("name")) {
					Name = gunElementNode.InnerText;
				} else if (gunElementNode.Name.Equals("price_value")) {
					Price = int.Parse(gunElementNode.InnerText);
				} else if (gunElementNode.Name.Equals("price_type")) {
					PriceType = gunElementNode.InnerText;
				} else if (gunElementNode.Name.Equals("clip")) {
					Clip = int.Parse(gunElementNode.InnerText);
				} else if (gunElementNode.Name.Equals("accuracy")) {
					Accuracy = int.Parse(gunElementNode.InnerText);
				} else if (gunElementNode.Name.Equals("damage")) {
					this.Damage = int.Parse(gunElementNode.InnerText);
				} else if (gunElementNode.Name.Equals("range")) {
					Range = int.Parse(gunElementNode.InnerText);
				}
			}
		}
	}
    /// <summary>
    /// A season is named after its element. Its series come from the children of its last child,
    /// not from its direct children, so that last child must be the series container.
    /// </summary>
    [Serializable]
    public class Seasons
    {
        public string Name;
        public List<Series> listOfSeries;
        public Seasons(XmlNode SeasonDataNode)
        {
            this.listOfSeries = new List<Series>();
            this.Name = SeasonDataNode.Name;
            for (int j = 0; j < SeasonDataNode.LastChild.ChildNodes.Count; j++)
            {
                XmlNode s = SeasonDataNode.LastChild.ChildNodes.Item(j);
                this.listOfSeries.Add(new Series(s));
            }
        }
        /// <summary>
        /// Looks up by list position, not by any ID in the data. An index outside 0 to Count-1
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public Series getSeriesWithID(int id)
        {
            return listOfSeries[id];
        }
    }
    [Serializable]
    public class Series
    {
        public string Name;
        public List<Levels> listOfLevels;
        public Series(XmlNode seriesNode)
        {
            this.listOfLevels = new List<Levels>();
            this.Name = seriesNode.Name;
            // Reassigns the parameter to its last child so that the loop reads levels from that
            // container. Name was taken from the series element before this step.
            seriesNode = seriesNode.LastChild;
            for (int j = 0; j < seriesNode.ChildNodes.Count; j++)
            {
                XmlNode l = seriesNode.ChildNodes.Item(j);
                listOfLevels.Add(new Levels(l));
            }
        }
        /// <summary>
        /// Uses the same position-based lookup as getSeriesWithID, so it ignores each level's
        /// levelNo.
        /// </summary>
        public Levels getLevelsWithId(int id)
        {
            return listOfLevels[id];
        }
    }
    /// <summary>
    /// Filled like MyGuns: fields are matched by element name, and defaults stay when an element is
    /// absent. levelNo comes from the number element and is what UIManager matches, whatever the
    /// level's position in the list.
    /// </summary>
    [Serializable]
    public class Levels
    {
        public string Objective;
        public string Weather;
        public float LevelTime;
        public int levelNo;
        public int GoldReward;
        public int CashReward;
        public int Xp;
        public string Gun;
        public int EnemyStatic;
        public int Bears;
        public int Rabits;
        public int Rhinos;
        public Levels(XmlNode levelDataNode) {
			for (int j = 0;j<levelDataNode.ChildNodes.Count;j++)
			{
				XmlNode xmlEleNode = levelDataNode.ChildNodes.Item(j);
				if(xmlEleNode.Name.Equals("number")){
					this.levelNo = int.Parse(xmlEleNode.InnerText);
				}else if(xmlEleNode.Name.Equals("objective")){
					this.Objective = xmlEleNode.InnerText;
				}
				else if(xmlEleNode.Name.Equals("reward_gold")){
					this.GoldReward = int.Parse(xmlEleNode.InnerText);
				}
				else if(xmlEleNode.Name.Equals("reward_cash")){
					this.CashReward = int.Parse(xmlEleNode.InnerText);
				}
				else if(xmlEleNode.Name.Equals("gun")){
					this.Gun = xmlEleNode.InnerText;
				}
				else if(xmlEleNode.Name.Equals("weather")){
					this.Weather = xmlEleNode.InnerText;
				}
				else if(xmlEleNode.Name.Equals("xp")){
					this.Xp = int.Parse(xmlEleNode.InnerText);
				}
				else if(xmlEleNode.Name.Equals("enemy_static")){
					this.EnemyStatic = int.Parse(xmlEleNode.InnerText);
				}
				else if(xmlEleNode.Name.Equals("bear")){
					this.Bears = int.Parse(xmlEleNode.InnerText);
				}
				else if(xmlEleNode.Name.Equals("rhino")){
					this.Rhinos = int.Parse(xmlEleNode.InnerText);
				}
				else if(xmlEleNode.Name.Equals("rabit")){
					this.Rabits = int.Parse(xmlEleNode.InnerText);
				}
				else if(xmlEleNode.Name.Equals("time")){
					// Invariant culture makes a value like 90.5 parse as ninety and a half
					// seconds, even on devices whose locale uses a decimal comma.
					this.LevelTime = float.Parse(xmlEleNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
				}
			}

		}
    }
}
