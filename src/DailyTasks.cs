/*
 * Builds the daily task list for the current day. Start checks the stored rollover time and the
 * stored "Day" value, which runs from day_1 through day_8 and then back to day_1. It advances
 * "Day" once a full day has passed and every task of the previous day was claimed. It then reads
 * that day's task definitions from the CustomData/Tasks XML resource. readingData fills parallel
 * arrays with one entry per task and resets "TotalDailyTask", then DrawingTasks lays out one
 * prefab row per task in a grid and configures each row's DailyTaskComponent.
 */
using System;
using UnityEngine;
using System.IO;
using System.Xml;
using UnityEngine.UI;
public class DailyTasks : MonoBehaviour
{
    /// <summary>
    /// Number of tasks for the current day; each parallel array below has this length after
    /// readingData finds the day.
    /// </summary>
    private int size;
    [Header("	Tasks UI")]
    public Text day;
    [Header("	List Settings")]
    public GameObject itemPrefab;

    [Header("	Tasks Data by XML")]
    public string[] task_type;
    public string[] reward_type;
    public int[] task_target;
    public string[] title;
    public int[] reward_value;
   
    private DateTime OldDate;
    private DateTime currentDate;
    private TimeSpan Difference;
    /// <summary>
    /// Number of grid columns. It must be at least 1, since DrawingTasks divides by it and takes
    /// remainders with it.
    /// </summary>
    public int columnCount = 1;
	
	/// <summary>
	/// The stamp is a DateTime.ToBinary value stored as a string. It only moves once at least 24
	/// hours have passed, so the interval is measured from the last rollover, not the last launch.
	/// For example, a stamp at 20:00 and a launch at 19:00 the next day give Difference.Days 0, and
	/// nothing changes.
	/// </summary>
	private void checkDay()
    {
        if (!PlayerPrefs.HasKey("NowDate"))
        {
            PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
        }
        currentDate=DateTime.Now;
        DateTime OldDate= DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("NowDate")));
        Difference = currentDate.Subtract(OldDate);
        if (Difference.Days >= 1)
        {
            PlayerPrefs.SetString("Login","Done");
            PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
            // If tasks were left unclaimed, the stamp still moves forward but the day stays the
            // same, so the same tasks are offered again.
            if (PlayerPrefs.GetString("DailyTaskAll").Equals("Done"))
            {
                PlayerPrefs.SetString("DailyTaskAll", "NotDone");
                // Advances the day: day_3 becomes day_4 and day_8 becomes day_1. Any other stored
                // value also reaches i == 8 and becomes day_1.
                for (int i = 1; i <= 8; i++)
                {
                    if (PlayerPrefs.GetString("Day") == "day_" + i.ToString() && i != 8)
                    {
                        PlayerPrefs.SetString("Day", "day_" + (i + 1).ToString());
                        break;
                    }
                    else if (i == 8)
                    {
                        PlayerPrefs.SetString("Day", "day_1");
                        break;
                    }


                }
                GameConstants.resetDailyPrefs();
            }
        }
    }
    public void Start()
    {
        // "Timer" is missing at each launch because OnApplicationQuit deletes it. setTimerStatus
        // subtracts it from every timer task's duration.
        if (!PlayerPrefs.HasKey("Timer"))
        {
            PlayerPrefs.SetFloat("Timer", 0);
        }

        /*
            * On Start Check for sets the Task on Xml 
        */
        checkDay();
        // On a first run checkDay only writes the stamp, so this default day is still set before
        // the tasks are read.
        if (!PlayerPrefs.HasKey("Day"))
        {
            PlayerPrefs.SetString("Day", "day_1");
        }

        // Resources.Load looks up the asset by its path under a Resources folder, without the file
        // extension.
        TextAsset file = Resources.Load("CustomData/Tasks")as TextAsset;
        readingData(file.text);
        // Sets the day label. A stored day_8 is rewritten here to day_1 and shown as "Day 1",
        // after readingData has already loaded the day_8 tasks.
        for (int i = 1; i <= 8; i++)
        {
            if (i == 8 && PlayerPrefs.GetString("Day").Equals("day_"+i.ToString()))
            {
                PlayerPrefs.SetString("Day", "day_1");
                day.text = "Day 1";
                break;
            }
            else if (PlayerPrefs.GetString("Day") == "day_" + i.ToString())
            {
                day.text = "Day " + i.ToString();
            }
        }

    }
    /// <summary>
    /// Reads the XML from the persistent data folder instead, or puts a message in the day label
    /// when the file is absent.
    /// </summary>
    private void checkFileExists(string file)
    {
        if (File.Exists(getPath(file) + ".xml"))
        {
            readingData(File.ReadAllText(getPath(file) + ".xml"));
        }
        else
            day.text = "There is no file exist";
    }
    /// <summary>
    /// Deleting "Timer" on quit makes the next session's countdowns start from the full duration.
    /// </summary>
    void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey("Timer");
    }
    /// <summary>
    /// Concatenates without inserting a separator, so name must start with one. For example,
    /// "/Tasks" yields the persistent folder followed by "/Tasks".
    /// </summary>
    string getPath(string name)
    {

        return (Application.persistentDataPath + name);

    }


    /// <summary>
    /// For example, a dataPath ending in "/Game.app/Data" loses five characters to end in
    /// "/Game.app". Then everything from the last '/' is cut, leaving the folder that contains the
    /// app, and "/Documents" is appended.
    /// </summary>
    string GetiPhoneDocumentsPath()
	{
        // Your game has read+write access to /var/mobile/Applications/XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX/Documents
        // Application.dataPath returns
        // /var/mobile/Applications/XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX/[YourGameName].app/Data
        // Strip "/Data" from path
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // Strip application name
        path = path.Substring(0, path.LastIndexOf('/'));
        return (path + "/Documents");
	}
	void readingData(string file)
	{
        //read Data From XML  ( Databse of Task and Reward )
        XmlDocument _DailyTaskDataFromXml = new XmlDocument();
        
        _DailyTaskDataFromXml.LoadXml(file);
       // sort data Form XML
        XmlNode doc = _DailyTaskDataFromXml.LastChild.LastChild;
        int i = 0;
        int count = doc.ChildNodes.Count;
        for (i = 0; i < count; i++)
        {
            if (doc.ChildNodes.Item(i).Name == PlayerPrefs.GetString("Day"))
            {
                int taskCount = doc.ChildNodes.Item(i).ChildNodes.Count;
                XmlNode subNode = doc.ChildNodes.Item(i);
                // Only the element matching the stored day resizes the arrays; if none matches,
                // size and the arrays keep their previous values.
                size = taskCount;
                title = new string[size];
                task_type = new string[size];
                reward_type = new string[size];
                task_target = new int[size];
                reward_value = new int[size];
                // Reset to the full count on every load; rows found already claimed then subtract
                // themselves in DailyTaskComponent.
                PlayerPrefs.SetInt("TotalDailyTask", taskCount);
                for (int j = 0; j < taskCount; j++)
                {
                    int fieldCount = subNode.ChildNodes.Item(j).ChildNodes.Count;
                    for (int k = 0; k < fieldCount; k++)
                    {
                        // Unknown field names are ignored, and a missing field keeps its default
                        // of null or 0. int.Parse throws on a non-numeric target or reward.
                        XmlNode field = subNode.ChildNodes.Item(j).ChildNodes.Item(k);
                        if (field.Name == "title")
                            title[j] = field.InnerText;
                        else if (field.Name == "task_type")
                            task_type[j] = field.InnerText;
                        else if (field.Name == "reward_type")
                            reward_type[j] = field.InnerText;
                        else if (field.Name == "task_target")
                            task_target[j] = int.Parse(field.InnerText);
                        else if (field.Name == "reward_value")
                            reward_value[j] = int.Parse(field.InnerText);


                    }

                }

            }
        }
       
        /*
         Draw The Tasks  {check below}
         */
        DrawingTasks();
    }
    /// <summary>
    /// For example, a 600-wide container with columnCount 2 gives a cell width of 300, and a 400 by
    /// 100 prefab then scales by 0.75 to a height of 75. Five tasks need 2 full rows plus 1 for the
    /// remainder, so 3 rows, and the container becomes 225 high, centred on its anchors.
    /// </summary>
    public void DrawingTasks()
    {//here is the main code for drawing Daily Tasks  by Loading from XML
        RectTransform rowRectTransform = itemPrefab.GetComponent<RectTransform>();
        RectTransform containerRectTransform = gameObject.GetComponent<RectTransform>();
        //calculate the width and height of each child item._ according to constant size_
        float width = containerRectTransform.rect.width / columnCount;
        float ratio = width / rowRectTransform.rect.width;
        float height = rowRectTransform.rect.height * ratio;
        int rowCount = size / columnCount;
        if (size % columnCount > 0)
            rowCount++;
        //adjust the height of the container so that it will just barely fit all its children
        float scrollHeight = height * rowCount;
        containerRectTransform.offsetMin = new Vector2(containerRectTransform.offsetMin.x, -scrollHeight / 2);
        containerRectTransform.offsetMax = new Vector2(containerRectTransform.offsetMax.x, scrollHeight / 2);
        int j = 0;
        for (int i = 0; i < size; i++)
        {
            // j counts rows from 1, so height * j puts each row's bottom edge one row lower,
            // measured down from the container's top.
            if (i % columnCount == 0)
                j++;

            // Types other than "timer" and "kill_target" create no row but still take up a grid
            // slot, since i and j advance regardless.
            if (task_type[i] == "timer")
            {
                GameObject newItem = Instantiate(itemPrefab);
                // The name, such as "timer_Taskday_3", is the row's PlayerPrefs state key. It is
                // seeded to "NotDone" only if absent, so progress survives reloads, and two tasks
                // of the same type on one day share one key.
                newItem.name =  task_type[i] + "_Task" + PlayerPrefs.GetString("Day");
                if (!PlayerPrefs.HasKey(newItem.gameObject.name))
                {
                    PlayerPrefs.SetString(newItem.gameObject.name, "NotDone");
                }
                newItem.transform.SetParent(gameObject.transform, false);
                RectTransform rectTransform = newItem.GetComponent<RectTransform>();
                // The left edge steps by width per column from the container's left. offsetMax is
                // then offsetMin plus one cell, so each row spans exactly width by height.
                float x = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
                float y = containerRectTransform.rect.height / 2 - height * j;
                rectTransform.offsetMin = new Vector2(x, y);
                rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, 0);
                x = rectTransform.offsetMin.x + width;
                y = rectTransform.offsetMin.y + height;
                rectTransform.offsetMax = new Vector2(x, y);
                rectTransform.localScale = new Vector3(1, 1, 1);
                DailyTaskComponent DC = newItem.GetComponent<DailyTaskComponent>();
                // These setters run right after Instantiate, before the row's Start, so Start sees
                // the final taskType and target.
                DC.setTimerStatus(task_target[i]*1f);
                DC.setReward(reward_type[i], reward_value[i]);
                DC.setTaskTitle(title[i]);
                DC.taskType = task_type[i];
            }
            else if (task_type[i] == "kill_target")
            {
                GameObject newItem = Instantiate(itemPrefab);
                newItem.name = task_type[i] + "_Task" + PlayerPrefs.GetString("Day");
                // Parented without passing worldPositionStays false, unlike timer rows; the
                // offsets, scale and z set below then fix its layout.
                newItem.transform.SetParent(gameObject.transform);
                if (!PlayerPrefs.HasKey(newItem.gameObject.name))
                {
                    PlayerPrefs.SetString(newItem.gameObject.name, "NotDone");
                }
                RectTransform rectTransform = newItem.GetComponent<RectTransform>();
                float x = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
                float y = containerRectTransform.rect.height / 2 - height * j;
                rectTransform.offsetMin = new Vector2(x, y);
                x = rectTransform.offsetMin.x + width;
                y = rectTransform.offsetMin.y + height;
                rectTransform.offsetMax = new Vector2(x, y);
                rectTransform.localScale = new Vector3(1, 1, 1);
                rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, 0);
                DailyTaskComponent DC = newItem.GetComponent<DailyTaskComponent>();
                DC.setKillStatus(task_target[i]);
                DC.setReward(reward_type[i], reward_value[i]);
                DC.setTaskTitle(title[i]);
                DC.taskType = task_type[i];

            }
        }
    }
}
