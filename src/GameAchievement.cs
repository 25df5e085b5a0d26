/*
 * Builds the achievement list. OnEnable loads the CustomData/Achievements text asset from
 * Resources, readingData parses it into parallel arrays indexed by entry, and DrawingTasks
 * instantiates one prefab per entry in a grid sized to fit. Each entry is configured through
 * GameAchievementComponents according to its task_type, and a PlayerPrefs key named after that
 * type is seeded with NotDone if it is absent. checkFileExists runs the same parse on an .xml file
 * under persistentDataPath.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class GameAchievement : MonoBehaviour {
	private int size;

	[Header("	List Settings")]
	public GameObject itemPrefab;

	[Header("	Tasks Data by XML")]
	public string[] task_type;
	public string[]	reward_type;
	public int[]	task_target;
	public string[]	title;
	public int[]	reward_value;

	public int columnCount = 1;

	public void OnEnable()
	{
		TextAsset _xml = Resources.Load ("CustomData/Achievements") as TextAsset;
		readingData (_xml.text);
	}

	void checkFileExists(string file)
	{
			// getPath joins name straight onto persistentDataPath, so name has to carry its own
			// leading separator.
			if(File.Exists(getPath(file)+".xml"))
			{
				readingData(File.ReadAllText(getPath(file)+".xml"));
			}
	}
	private string getPath(string name)
	{
		 return Application.persistentDataPath+name;
	}
	string GetiPhoneDocumentsPath()
	{
		// Your game has read+write access to /var/mobile/Applications/XXXXXXXXXXXXXXX/Documents
		// Application.dataPath returns              /var/mobile/Applications/XXXXXXXXXXXXXXX/myappname.app/Data
		// Strip "/Data" from path
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		// Strip application name
		path = path.Substring(0, path.LastIndexOf('/'));
		return path + "/Documents";
	}
	void readingData(string file)
	{
		XmlDocument _xml = new XmlDocument ();
		// With no resolver, external DTDs and entities are not fetched during loading.
		_xml.XmlResolver = null;
		_xml.LoadXml (file);
		
		// Entries are the children of the last child of the document's last node. Each entry holds
		// title, task_type, reward_type, task_target and reward_value elements in any order.
		// Unknown elements are ignored, missing ones leave null or 0, and int.Parse throws on
		// non-numeric targets or rewards.
		XmlNode levels = _xml.LastChild.LastChild;
		size = levels.ChildNodes.Count;
		title = new string[size];
		task_type = new string[size];
		reward_type = new string[size];
		task_target = new int[size];
		reward_value = new int[size];

		for (int i = 0; i<size; i++) {
			XmlNode node = levels.ChildNodes.Item(i);
			int nodeCounts = node.ChildNodes.Count;
			for(int j=0; j< nodeCounts ; j++)
			{
				XmlNode _insideNode = node.ChildNodes.Item(j);
				if( _insideNode.Name == "title")
				{
					title[i] = _insideNode.InnerText;
				}
				else if( _insideNode.Name == "task_type")
				{
					task_type[i] = _insideNode.InnerText;
				}
				else if( _insideNode.Name == "reward_type")
				{
					reward_type[i] = _insideNode.InnerText;
				}
				else if( _insideNode.Name == "task_target")
				{
					task_target[i] = int.Parse(_insideNode.InnerText);
				}
				else if( _insideNode.Name == "reward_value")
				{
					reward_value[i] = int.Parse(_insideNode.InnerText);
				}
			}
		}
		
		DrawingTasks ();
	}

	public void DrawingTasks () 
	{		
		RectTransform _itemPrefabRect = itemPrefab.GetComponent<RectTransform> ();
		RectTransform _rectTransform = this.gameObject.GetComponent<RectTransform>();
		
		//width impl.
		float _item_width      = _rectTransform.rect.width / columnCount;
		float _width_to_height = _item_width / _itemPrefabRect.rect.width;
		float _item_height     = _itemPrefabRect.rect.height * _width_to_height ;
		
		//height
		int rowCount = size / columnCount;
		if (size % columnCount > 0) {
			rowCount ++;
		}
		float _scrollHeight  = _item_height * rowCount;
		// The container is resized to rows times item height with symmetric offsets; 3 rows of 150
		// span 450, from -225 to 225.
		_rectTransform.offsetMin = new Vector2 (_rectTransform.offsetMin.x, - _scrollHeight/ 2);
		_rectTransform.offsetMax = new Vector2 (_rectTransform.offsetMax.x, _scrollHeight/ 2);
		
		int j = 0;
		for (int i = 0; i < size; i++) 
		{
			// j counts rows from 1 and rises at the start of each row, so y is the row's bottom
			// edge; offsetMax then adds one item's size.
			if (i % columnCount == 0) {
				j++;
			}
			
			GameObject newItem = GameObject.Instantiate (itemPrefab);
			// This name, task_type plus _Achi, is also the PlayerPrefs key, so entries with the
			// same task_type share one state.
			newItem.name = task_type[i]+"_Achi";
			newItem.transform.SetParent (this.gameObject.transform , false);
			
			RectTransform rectTransform = newItem.GetComponent<RectTransform>();
			float x = - _rectTransform.rect.width /2 + _item_width *  (i % columnCount);
			float y =   _rectTransform.rect.height/2 - _item_height * j;
			rectTransform.offsetMin = new Vector2 (x , y);
			
			x = rectTransform.offsetMin.x + _item_width;
			y = rectTransform.offsetMin.y + _item_height;
			rectTransform.offsetMax = new Vector2 (x,y);
			
			rectTransform.localScale = new Vector3 (1,1,1);
			rectTransform.localPosition = new Vector3 (rectTransform.localPosition.x , rectTransform.localPosition.y , 0);

			if (!PlayerPrefs.HasKey(newItem.gameObject.name))
			{
				PlayerPrefs.SetString(newItem.gameObject.name, "NotDone");
			}


				// Only these five types are configured, and any other type leaves the item
				// unconfigured. Level tasks set totalLevel and keep their type as kill_type, while
				// the two kill tasks map to deer or rabit.
				if( this.task_type[i] == "ach_level")
				{
					
					GameAchievementComponents gameAchievementComponents = newItem.GetComponent< GameAchievementComponents >();
					gameAchievementComponents.totalLevel = this.task_target[i];
					gameAchievementComponents.kill_type = this.task_type[i];
					gameAchievementComponents.setReward(this.reward_type[i],this.reward_value[i]);
					gameAchievementComponents.setTaskTitle( this.title[i]);
				}
				
				else if( this.task_type[i] == "kill_deer")
				{
					GameAchievementComponents gameAchievementComponents = newItem.GetComponent< GameAchievementComponents >();
					gameAchievementComponents.kill_type	= "deer";
					gameAchievementComponents.totalKill = this.task_target[i];
					gameAchievementComponents.setReward(this.reward_type[i],this.reward_value[i]);
					gameAchievementComponents.setTaskTitle( this.title[i]);
				}


				else if( this.task_type[i] == "kill_rabit")
				{
					GameAchievementComponents gameAchievementComponents = newItem.GetComponent< GameAchievementComponents >();
					gameAchievementComponents.kill_type = "rabit";
					gameAchievementComponents.totalKill = this.task_target[i];
					gameAchievementComponents.setReward(this.reward_type[i],this.reward_value[i]);
					gameAchievementComponents.setTaskTitle( this.title[i]);
				}
				else if( this.task_type[i] == "ach_cash")
				{
					GameAchievementComponents gameAchievementComponents = newItem.GetComponent< GameAchievementComponents >();
					gameAchievementComponents.totalCash = this.task_target[i];
					gameAchievementComponents.kill_type = "ach_cash";
					gameAchievementComponents.setReward(this.reward_type[i],this.reward_value[i]);
					gameAchievementComponents.setTaskTitle( this.title[i]);
				}
				else if( this.task_type[i] == "ach_gold")
				{
					GameAchievementComponents gameAchievementComponents = newItem.GetComponent< GameAchievementComponents >();
					gameAchievementComponents.totalGold = this.task_target[i];
					gameAchievementComponents.kill_type = "ach_gold";
					gameAchievementComponents.setReward(this.reward_type[i],this.reward_value[i]);
					gameAchievementComponents.setTaskTitle( this.title[i]);
				}
		}
	}
}
