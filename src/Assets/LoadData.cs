/*
 * Loads a list of daily entries and hands out one entry per calendar day. Start runs as a
 * coroutine that downloads JSON from url and caches it in persistent storage. If the download
 * fails, it falls back to that cache and then to a bundled Resources text asset, and Processjson
 * fills elements from whichever source worked. GetDataToday reads a small progress record from
 * disk, advances its line counter at most once per new day, saves it and returns the matching
 * entry.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadData : MonoBehaviour {

	private string dataStr;
	private SimpleJSON.JSONNode jsonData;

	/// <summary>
	/// Stays null until Start runs and empty until Processjson adds entries; GetDataToday returns
	/// null in both cases, so a caller asking before loading finishes gets no entry.
	/// </summary>
	private List<DataElement> elements;

    private PlayerData playerData;

    // This is used if the app is opened for the first time and there is no internet connection
    private string startDate="10/17/2016";

    public string url = "http://www.belvotix.com/app/dailygrateful/data.json";

    void Update () {
	}
	IEnumerator Start () {

        elements = new List<DataElement>();

		WWW www = new WWW(url);
        
		yield return www;

        if (www.error == null)
        {
            dataStr = www.text;

            // Save to file
            string filePath = Application.persistentDataPath + "/datadownload.json";
            // Each successful download overwrites the cache, so the fallback below reads the most
            // recent data that arrived.
            System.IO.File.WriteAllText(filePath, dataStr);
        }
        else
        {

            Debug.Log("ERROR: " + www.error);

            // we fail to download
            // attempt to load from the stored/cached file

            string filePath = Application.persistentDataPath + "/datadownload.json";
            try
            {
                // A missing cache file throws here; the exception is only logged and dataStr stays
                // null, which moves on to the bundled asset.
                dataStr = System.IO.File.ReadAllText(filePath);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }

            // IF still null
            if(dataStr == null || dataStr.Length == 0)
            {
                // Try the bacup file

                filePath = "databackup";
                try
                {
                    // Resources.Load takes a path under a Resources folder without extension, so
                    // this looks for a text asset named databackup.
                    TextAsset targetFile = Resources.Load<TextAsset>(filePath);
                    if(targetFile!= null && targetFile.bytes.Length>0)
                    {
                        dataStr = targetFile.text;
                    }
                    else
                    {
                        Debug.Log("Loading local file failed " + targetFile);
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }

        // IF we have data then process it into the elements list
        if (dataStr != null)
        {
            Processjson(dataStr);
        }
	}

	void Processjson(string jsonString)
	{
		jsonData = SimpleJSON.JSON.Parse(jsonString);
	
		string version = jsonData["version"].Value;
		float version2 = jsonData["version"].AsFloat;
		string host = jsonData["host"].Value;
        int m_start = jsonData["startdate"].AsInt;
		int m_created = jsonData["created"].AsInt;

		// Each item in the lines array becomes one DataElement in array order, and that order is
		// the order entries are handed out day by day.
		for (int i = 0, count = jsonData["lines"].Count; i < count; i++)
		{
			
			#pragma warning disable
			string title = jsonData["lines"][i]["title"];
			string description = jsonData["lines"][i]["description"];
            string src = jsonData["lines"][i]["src"];
            string category = jsonData["lines"][i]["category"];
            string author = jsonData["lines"][i]["author"];

            int dateValue = jsonData["lines"][i]["date"].AsInt;
			#pragma warning restore

            elements.Add(new DataElement(title, description, src, category, author, dateValue));

		}

        // Do the conversion of string format date into a nicer one to read
        string dateAsString = m_start.ToString();
        // startdate is read as a yyyyMMdd integer and rewritten as MM/dd/yyyy, e.g. 20161017
        // becomes "10/17/2016", the form GetDataToday parses with the invariant culture.
        startDate = dateAsString.Substring(4, 2) + "/" + dateAsString.Substring(6, 2) + "/" + dateAsString.Substring(0, 4);

    }

    public List<DataElement> GetData()
    {
        return elements;
    }

    public DataElement GetDataToday()
    {
        int iGetLineFromIndex=0;

        int iElementCount=0;

        if(elements == null)
        {
            return null;
        }

        if (elements.Count == 0)
        {
            return null;
        }

        System.DateTime result = System.DateTime.Parse(startDate, System.Globalization.CultureInfo.InvariantCulture);

        // Get todays date
        System.DateTime now = DateTime.Now;

        // Dates are compared as yyyyMMdd integers, which sort in calendar order, e.g. 20161018 >
        // 20161017 and 20170101 > 20161231.
        int intNow = int.Parse(now.ToString("yyyyMMdd"));

        // This loads the player data file if it is there if not it creates one
        LoadPlayerData();

        // This relies on LoadPlayerData having just run, which leaves playerData non-null by
        // creating and saving a fresh record if none could be read.
        iElementCount = playerData.lineCount;

        int iLastChecked = playerData.lastDayChecked;

        // The counter advances by one only on the first call on a later day and never past
        // elements.Count. E.g. lineCount 3, lastDayChecked 20161017 and today 20161018 give
        // lineCount 4, which is saved, and entry index 4; further calls that day return index 4
        // again.
        if(iLastChecked < intNow)
        {
            if(iElementCount < elements.Count)
            {
                iElementCount++;

                playerData.lineCount = iElementCount;
                playerData.lastDayChecked = intNow;

                SavePlayerData();

            }
            
        }

        iGetLineFromIndex = iElementCount;

        // Once every entry has been shown the counter equals elements.Count, so an index is drawn
        // at random on each call instead.
        if (iGetLineFromIndex >= elements.Count)
        {
            // Give completely random string as they won't notice duplicates in
            System.Random randomGen = new System.Random();
            iGetLineFromIndex = randomGen.Next(0, elements.Count - 1);
        }

        return elements[iGetLineFromIndex];
    }

    // mini db to store the line count and when it was last checked
    [Serializable]
    class PlayerData
    {
        public int lineCount;
        public int lastDayChecked;
    }

    // Save the data
    public void SavePlayerData()
    {
        // File.Create truncates any existing file; when playerData is null the file is left empty.
        StreamWriter file = new StreamWriter(File.Create(Application.persistentDataPath + "/playerData.prog"));
        if (playerData != null)
        {
            file.Write(JsonUtility.ToJson(playerData));
        }
        
        file.Close();
    }

    // Load the data
    public void LoadPlayerData()
    {
        PlayerData loadedData = null;

        if (File.Exists(Application.persistentDataPath + "/playerData.prog"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/playerData.prog");
            try
            {
                // Malformed JSON raises ArgumentException, which is logged so the record is
                // rebuilt below.
                loadedData = JsonUtility.FromJson<PlayerData>(json);
            }
            catch (ArgumentException e)
            {
                Debug.Log(e);
            }
        }

        if (loadedData != null)
        {
            playerData = loadedData;
        }
        else
        {
            // A new record starts at index 0 and marks today as checked, so the first day shows
            // the first entry and the counter first advances the next day.
            playerData = new PlayerData();
            playerData.lineCount = 0;

            System.DateTime now = DateTime.Now;
            playerData.lastDayChecked = int.Parse(now.ToString("yyyyMMdd"));

            SavePlayerData();
        }
    }



}
