/*
 * Static wrappers over PlayerPrefs. The func overloads store each value under func_key and append
 * key to a comma-separated list kept under func itself. DeleteLocalAllFuncInfo splits that list,
 * removes every func_key entry and then removes the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class LocalInfoAccess : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}



    public static void SetLocalInfo(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }
    public static string GetLocalInfo(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetLocalInfo(string func,string key, string val)
    {


        PlayerPrefs.SetString(func + "_" + key, val);
		string keylist = PlayerPrefs.GetString(func);
		// PlayerPrefs.GetString returns an empty string for a missing key, so the first save gives
		// a list such as ",price". A key that is saved twice appears twice in the list.
		if(keylist == null)
			keylist = key;
		else
			keylist = keylist+","+key;
        PlayerPrefs.SetString(func, keylist);
    }


    public static string GetLocalInfo(string func,string key)
	{
		return PlayerPrefs.GetString(func+"_"+key);
	}

	public static void DeleteLocalInfo(string key)
	{
		PlayerPrefs.DeleteKey (key);
	}

	public static void DeleteLocalFuncInfo(string func,string key)
	{
		
		// Removes only the value. The key stays in the func list until DeleteLocalAllFuncInfo
		// runs.
		PlayerPrefs.DeleteKey (func+"_"+key);

	}

	public static void DeleteLocalAllFuncInfo(string func)
	{
		string keylist = PlayerPrefs.GetString (func);
		List<string> keys = keylist.Split (',').ToList<string>();
		foreach (var key in keys) {
			PlayerPrefs.DeleteKey (func+"_"+key);
		}
		PlayerPrefs.DeleteKey (func);
	}

    public static bool HasKey(string key)
    {
       return PlayerPrefs.HasKey(key);
    }

    public static bool HasKey(string fun,string key)
    {
        return PlayerPrefs.HasKey(fun+"_"+key);
    }
}
