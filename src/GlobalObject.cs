/*
 * Keeps a process-wide name-to-GameObject registry in a static dictionary. SaveObject overwrites
 * any entry with the same name, and GetObjectByName returns null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalObject
{
    private static Dictionary<string, GameObject> dictionary = new Dictionary<string, GameObject>();
	void Start () {
		
	}
	
	void Update () {
		
	}

    public static void SaveObject(string name,GameObject obj)
    {
        if (dictionary == null) 
        {
            dictionary = new Dictionary<string, GameObject>();
        }
        GameObject go;
        if (dictionary.TryGetValue(name, out go)) 
        {
            // Removing first lets Add succeed for a repeated name, so the newest object wins.
            dictionary.Remove(name);
        }
        dictionary.Add(name, obj);
    }
    public static GameObject GetObjectByName(string name) 
    {
        GameObject go;
        if (dictionary != null && dictionary.TryGetValue(name, out go)) 
        {
            return go;
        }
        return null;
    }
}
