// Stand-in for the phone's native image picker plugin: it copies the image the host picked
// (the player's `pick FILE`) to persistentDataPath/fileName, then sends the named method of the
// named object "eResult_Success", or "eResult_Cancel" when nothing was picked.
using System.IO;
using UnityEngine;

public class NativeHandle
{
    /// <summary>The file the picker hands over next, set by the host; used once.</summary>
    public static string nextPick;

    public void SettingAvaterFormMobile(string objectName, string callbackMethod, string fileName)
    {
        string result = ENUM_AVATAR_RESULT.eResult_Cancel.ToString();
        if (nextPick != null && File.Exists(nextPick))
        {
            File.Copy(nextPick, Path.Combine(Application.persistentDataPath, fileName), true);
            result = ENUM_AVATAR_RESULT.eResult_Success.ToString();
        }
        nextPick = null;
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            Debug.LogError("NativeHandle: no object named " + objectName);
            return;
        }
        foreach (MonoBehaviour each in target.GetComponentsInChildren<MonoBehaviour>())
        {
            var method = each.GetType().GetMethod(callbackMethod, new[] { typeof(string) });
            if (each.gameObject == target && method != null)
            {
                method.Invoke(each, new object[] { result });
            }
        }
    }
}
