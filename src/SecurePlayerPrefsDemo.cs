/*
 * Exercises SecurePlayerPrefs with one value of each supported type and logs them. It then saves a
 * SecureplayerPrefsDemoClass through SecureDataManager under the key "name". A second manager
 * loads it back, reading the stored data in its constructor.
 */
using UnityEngine;
using SecPlayerPrefs;

public class SecurePlayerPrefsDemo : MonoBehaviour {

	void Start () {
        //variables
        SecurePlayerPrefs.SetFloat("float",0.1f);
        SecurePlayerPrefs.SetBool("bool",true);
        SecurePlayerPrefs.SetInt("int",100);
        SecurePlayerPrefs.SetString("string","amazing!");

        //print values blindly
        Debug.Log(SecurePlayerPrefs.GetFloat("float"));
        Debug.Log(SecurePlayerPrefs.GetBool("bool"));
        Debug.Log(SecurePlayerPrefs.GetInt("int"));
        Debug.Log(SecurePlayerPrefs.GetString("string"));

        //custom data manager
        SecureplayerPrefsDemoClass stats = new SecureplayerPrefsDemoClass();
        SecureDataManager<SecureplayerPrefsDemoClass> dataManager = new SecureDataManager<SecureplayerPrefsDemoClass>("name");
        stats.incremental = true;
        stats.playID = "tester";
        stats.type = 10;
        dataManager.Save(stats);

        //load stored data
        SecureDataManager<SecureplayerPrefsDemoClass> data = new SecureDataManager<SecureplayerPrefsDemoClass>("name");
        // The second manager loaded during construction, after the Save above, so Get returns the
        // stored copy rather than the original object.
        stats = data.Get();

        //print manager saved data
        Debug.Log(stats.incremental);
        Debug.Log(stats.type);
        Debug.Log(stats.playID);
	}

}


//Sample class for custom preferences usage
[System.Serializable]
public class SecureplayerPrefsDemoClass
{
    /// <summary>
    /// The parameterless constructor satisfies SecureDataManager's new() constraint and the
    /// XmlSerializer it uses. The public get/set properties are what gets written to XML.
    /// </summary>
    public SecureplayerPrefsDemoClass()
    {
        this.playID = string.Empty;
        this.type = 0;
        this.incremental = false;
    }

    public string playID
    {
        get;
        set;
    }

    public int type
    {
        get;
        set;
    }

    public bool incremental
    {
        get;
        set;
    }
}
