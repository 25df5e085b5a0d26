/*
 * Downloads an XML list of games once at start and copies the PlayStoreLink and IconLink texts of
 * its entries into PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class LoadXML : MonoBehaviour
{

    int counter = 0;

    IEnumerator Start()
    {

        string url = "https://moregames.example/MoreGames.xml";

		WWW www = new WWW (url);
		// Wait for download to complete
		yield return www;
        // On a failed download only the error is logged, and PlayerPrefs stay as they were.
        if (www.error == null)
        {
			Debug.Log("Loaded following XML " + www.data);

			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, loading cannot fetch external resources named in the document.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.data);
			ProcessIDS(xmlDoc.SelectNodes("MoreGames/FeaturedGame"));
			ProcessGames(xmlDoc.SelectNodes("MoreGames/Game"));
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    
    }

	void ProcessIDS(XmlNodeList nodes)
	{
		// Every FeaturedGame writes the same two keys, so the last node wins. A node lacking
		// either child makes InnerText throw.
		foreach (XmlNode node in nodes)
		{
			Debug.Log("AdmobBannerID = " +
				node.SelectSingleNode("PlayStoreLink").InnerText);

			  
			PlayerPrefs.SetString("PlayStoreLink",node.SelectSingleNode("PlayStoreLink").InnerText);
			 PlayerPrefs.SetString("IconLink",node.SelectSingleNode("IconLink").InnerText);
		 
		}
	}
    
	void ProcessGames(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			// counter is incremented before use, so keys run PlayStoreLink1, IconLink1, then 2 and
			// onward.
			counter += 1;
			Debug.Log("AdmobBannerID = " +
				node.SelectSingleNode("PlayStoreLink").InnerText);


			PlayerPrefs.SetString("PlayStoreLink"+counter,node.SelectSingleNode("PlayStoreLink").InnerText);
			PlayerPrefs.SetString("IconLink"+counter,node.SelectSingleNode("IconLink").InnerText);

		}
	}


	void OnEnable ()
	{
	}


	/// <summary>
	/// These three methods only write to the log.
	/// </summary>
	public void ChangeOnClick()
	{
		Debug.Log("Change On Click");	
	}

	public void ChangeText(string text)
	{
		Debug.Log("ChangeText =" + text);
	}

	public void AddTwo(int a , int b )
	{
		Debug.Log("AddTwo =" + (a + b));
	}



}
