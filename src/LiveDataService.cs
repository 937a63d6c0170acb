/*
 * Keeps a table of string values addressed by row key and column name, filled from tab-separated
 * text. Awake builds it from the bundled text assets and then overlays the copy saved in
 * PlayerPrefs; Start announces it and queues dataURL for download. Update fetches queued URLs one
 * at a time, and rows whose key is a link can queue further downloads. When the counter and the
 * queue both reach zero the update event is raised again, and on destroy the whole table is
 * written back to PlayerPrefs in a delimited text format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IXRORA.Utilities;

using UnityEngine;

public class LiveDataService : AbstractDataService
{	
	public event Action<LiveDataService> eventDataUpdated;

    const string LDSSAVENAME = "lds2";
	
	public string dataURL;
    public bool clearDataForDebug = false;
    public TextAsset[] dataFiles;
	
	/// <summary>
	/// Row key to column table; both levels compare keys ignoring case.
	/// </summary>
	Dictionary<string, Hashtable> data;
	List<string> _urlsToDownload;
	WWW _www;
    /// <summary>
    /// Set to the queue length when a download starts and decremented by each ProcessNewData call,
    /// including those for the bundled assets.
    /// </summary>
    int _downloadsInProgress;

    void Awake()
    {
        InitData();
    }

    void Start()
    {
        SendUpdateEvent();

        if (string.IsNullOrEmpty(dataURL))
            return;

        _urlsToDownload.Add(dataURL);
    }

    void OnDestroy()
    {
        SaveData();
    }

    void InitData()
    {
        _urlsToDownload = new List<string>();

        string localData = PlayerPrefs.GetString(LDSSAVENAME, String.Empty);

        // Wipes the saved copy so only the bundled assets are used.
        if (clearDataForDebug)
        {
            PlayerPrefs.SetString(LDSSAVENAME, String.Empty);
            localData = String.Empty;
        }

        data = new Dictionary<string, Hashtable>(StringComparer.InvariantCultureIgnoreCase); //initialize data

        // Assets load first so the saved copy below can override them.
        LoadTextAssets();

        if (!String.IsNullOrEmpty(localData))
        {
            Dictionary<string, Hashtable> localDataHashTable = ConvertStringToData(localData);
            Hashtable tempHashtable;

            foreach (var kv in localDataHashTable)
            {
                // Saved values overwrite matching columns, while columns only the assets have are
                // kept.
                if (data.ContainsKey(kv.Key))
                {
                    tempHashtable = data[kv.Key];

                    foreach (DictionaryEntry row in kv.Value)
                        tempHashtable[row.Key] = row.Value; //only overwrite local changes into existing data.
                }
                else
                {
                    data[kv.Key] = kv.Value; //completely new data, add it if it has something to add.
                }
            }
        }        
    }

    void LoadTextAssets()
    {
        foreach (TextAsset asset in dataFiles)
            ProcessNewData(asset.text, false);            
    }

    void SaveData()
    {
        PlayerPrefs.SetString(LDSSAVENAME, ConvertDataToString(data));
    }

    /// <summary>
    /// Joins key and value with %^% and ends each pair with ^&amp;^; empty values become a single
    /// space so the parser's RemoveEmptyEntries keeps keys and values paired. For example {x:"1"}
    /// becomes "x%^%1^&amp;^".
    /// </summary>
    string ConvertHashtableToString(Hashtable hashtable)
    {
        string str = string.Empty;

        foreach (DictionaryEntry row in hashtable)
        {
            string str2 = (string)row.Value;
            if (string.IsNullOrEmpty(str2))
                str2 = " ";

            str += row.Key + "%^%" + str2 + "^&^";
        }

        return str;
    }

    Hashtable ConvertStringToHashtable(string str)
    {
        Hashtable table = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        string[] strArray = str.Split(new[] { "%^%", "^&^" }, StringSplitOptions.RemoveEmptyEntries);

        // A single field cannot form a pair, so the table stays empty.
        if (strArray.Length < 2)
            return table;

        // Expects alternating key and value; an odd count makes strArray[i + 1] throw, which is
        // logged and rethrown.
        for (int i = 0; i < strArray.Length; i += 2)
        {
            try
            {                
                table.Add(strArray[i].ToLowerInvariant(), strArray[i + 1]);
            }
            catch (IndexOutOfRangeException e)
            {
                Debug.LogError(e);
                Debug.LogError("-- " + i + " " + strArray[i]);
                throw;
            }
        }

        return table;
    }

    private string ConvertDataToString(Dictionary<string, Hashtable> data)
    {
        string str = string.Empty;
        foreach (var pair in data)
        {
            str = str + pair.Key + "!@!" + ConvertHashtableToString(pair.Value) + "@#@";
        }
        return str;
    }

    private Dictionary<string, Hashtable> ConvertStringToData(string str)
    {
        Dictionary<string, Hashtable> dictionary = new Dictionary<string, Hashtable>(StringComparer.InvariantCultureIgnoreCase);
        // Empty entries are kept here, so "hero!@!name%^%Knight^&^@#@" splits into "hero", the
        // column text and a trailing empty string; the loop pairs the first two and skips the
        // dangling last one.
        string[] strArray = str.Split(new[] { "!@!", "@#@" }, StringSplitOptions.None);

        if (strArray.Length < 2)
            return dictionary;

        for (int i = 0; i + 1 < strArray.Length; i += 2)
        {
            dictionary[strArray[i].ToLowerInvariant()] = ConvertStringToHashtable(strArray[i + 1]);
        }

        return dictionary;
    }
	
	void Update()
	{
		// Only one request runs at a time; the next URL is taken off the queue once the previous
		// one has been processed.
		if (_www == null && _urlsToDownload.Count > 0)
		{
            _downloadsInProgress = _urlsToDownload.Count;

            _www = new WWW(_urlsToDownload[0]);
		    _urlsToDownload.RemoveAt(0);
		}
        if (_www != null && _www.isDone)
        {
            // Links are followed here, so this download may queue more URLs.
            ProcessNewData(_www.text);
            _www = null;
        }
	}

    /// <summary>
    /// The first line holds column titles and each later line is a row whose first tab field is its
    /// key. For example titles "key\tversion\tname" and row "hero\t5\tKnight" set data["hero"] to
    /// version "5" and name "Knight", merging into any existing row.
    /// </summary>
    void ProcessNewData(string stringData, bool followLinks = true)
    {               
        _downloadsInProgress--;

        // An empty download still counts as finished, so the completion check runs.
        if (String.IsNullOrEmpty(stringData))
        {
            CheckForAllDownloadsFinished();                                          
            return;
        }

        string[] rows = stringData.Split('\n'); //split rows                    
        string[] titles = rows[0].Split('\t'); //titles are first row
        string[] activeRow;

        bool dataNeedsUpdate = false;

        Hashtable keyData = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        for (int i = 1; i < rows.Length; i++)
        {
            dataNeedsUpdate = false;            
            activeRow = rows[i].Split('\t');
            
            if(String.IsNullOrEmpty(activeRow[0])) //skip unlabeled rows - e.g. titles rows or a blank row
                continue;

            // Keys starting with http keep their case; all other keys are lowercased.
            string keyName = activeRow[0];
            // A link key is queued for download unless followLinks is off, column 1 contains -1,
            // or its version is no newer than the stored one.
            if (keyName.StartsWith("http", StringComparison.OrdinalIgnoreCase) && followLinks)
            {
                dataNeedsUpdate = true;

                if (activeRow.Length > 1 && activeRow[1].Contains("-1")) //this is a comment line
                {
                    dataNeedsUpdate = false;
                }
                else if (data.ContainsKey(keyName))
                {
                    int newVersion, oldVersion;
                    // For example a new version 3 against a stored 3 is skipped, while 4 is
                    // downloaded again.
                    Hashtable localHashTable = data[keyName];

                    //check to see if the version hasn't been updated (or doesn't exist) - skip over any urls that don't need to update
                    if (localHashTable.ContainsKey("Version") && activeRow.Length > 1 && Int32.TryParse(activeRow[1], out newVersion) && Int32.TryParse((string)localHashTable["version"], out oldVersion) && newVersion <= oldVersion)
                        dataNeedsUpdate = false;
                }
            }
            else
                keyName = keyName.ToLowerInvariant();

            if (dataNeedsUpdate)
                _urlsToDownload.Add(keyName);

            keyData.Clear();
            if (data.ContainsKey(keyName))
                keyData = data[keyName];
            else
                keyData.Clear();
            
            string errorStr = string.Empty;
            // Stops at the shorter of the row and the title row, so cells past the last title are
            // dropped.
            for (int z = 1; z < activeRow.Length && z < titles.Length; z++)
            {
                if (keyData.ContainsKey(titles[z].ToLowerInvariant()))
                {                    
                    if ((string)keyData[titles[z].ToLowerInvariant()] != activeRow[z])
                    {
                        errorStr = errorStr + "\n\tsubkey: " + titles[z] + " old: " + (string)keyData[titles[z]] + " New: " + activeRow[z];
                        keyData[titles[z].ToLowerInvariant()] = activeRow[z];
                    }
                }
                else
                    keyData.Add(titles[z].ToLowerInvariant(), activeRow[z]);

            }
            // A clone is stored, so clearing the reused keyData on the next row does not wipe this
            // stored row.
            data[keyName] = (Hashtable)keyData.Clone();
        }

        CheckForAllDownloadsFinished();
    }

    public override bool ContainsKey(string rowKey)
    {
        return data.ContainsKey(rowKey.ToLowerInvariant());        
    }

    public override bool ContainsKey(string rowKey, string columnKey)
    {
        if (data.ContainsKey(rowKey.ToLowerInvariant()))
            return data[rowKey.ToLowerInvariant()].ContainsKey(columnKey.ToLowerInvariant());

        return false;
    }

    /// <summary>
    /// A missing row throws KeyNotFoundException; a missing column returns null.
    /// </summary>
    public override string GetValue(string rowKey, string columnKey)
    {
        return (string)data[rowKey.ToLowerInvariant()][columnKey.ToLowerInvariant()];
    }

    public string DataDump()
    {
        string ret = string.Empty;
        foreach (KeyValuePair<string, Hashtable> kv in data)
        {
            ret += "key: " + kv.Key + " values: " + DataDump(kv.Value) + "\n";
        }
        return ret;
    }

    private string DataDump(Hashtable ht)
    {
        string str = string.Empty;
        foreach (DictionaryEntry entry in ht)
        {
            str += string.Empty + entry.Key + "/" + entry.Value + " ";
        }
        return str;
    }

    void CheckForAllDownloadsFinished()
    {
        // Waits while a counted download is unfinished or URLs are still queued.
        if (_downloadsInProgress != 0 || _urlsToDownload.Count > 0)
            return;

        SendUpdateEvent();
    }

    void SendUpdateEvent()
    {
        var evt = new IXRORA.Services.Events.LiveDataUpdatedEvent();
        evt.service = this;
        // Sent both as a global event and to direct subscribers of eventDataUpdated.
        Events.instance.Raise(evt);

        if (eventDataUpdated != null)
            eventDataUpdated(this);        
    }
}
