/*
 * Tracks the device's city in the background. GetInstance creates a single "GPS" object that
 * survives scene loads. Start takes one reading, then repeats it every 60 seconds and raises
 * OnGPSChanged after each repeat. Each reading starts the location service, waits up to about two
 * seconds, converts the position with ShowMap, and stores the province-and-city string that
 * GetCityGps returns.
 */
using System;
using System.Collections;
using UnityEngine;

public class CarGPS : MonoBehaviour {
    public static CarGPS _instance;

    public static event Action OnGPSChanged;


    private static GameObject gpsGo;
    double curLongtitude;
    double curLatitude;
    string cityInfo;

    bool startGPS;

    /// <summary>
    /// Calling this before any instance exists creates the GPS object; later calls return the same
    /// instance.
    /// </summary>
    public static CarGPS GetInstance()
    {
        
        if (_instance == null)
        { 
            //设置事件带此脚本的物体上
            gpsGo = new GameObject("GPS");
            _instance = gpsGo.AddComponent(typeof(CarGPS)) as CarGPS;
            DontDestroyOnLoad(gpsGo);
        }      
        return _instance;
    }

    // Use this for initialization
    void Start () {

        StartCoroutine(StartGPS());
        //开启类似于侦听,进行长时间捕获信息
        StartCoroutine(GetLocalGps(true));
    }

    IEnumerator GetLocalGps(bool startGPS)
    {
        while (startGPS)
        {
            yield return new WaitForSeconds(60);
            yield return StartCoroutine(StartGPS());
            if (OnGPSChanged != null)
            {
                // Fires once the new reading has ended, so listeners get its city.
                OnGPSChanged();
            }
        }
    }


    IEnumerator StartGPS()
    {
        //precise accuracy 精度，数值越小，精度越高  10m 更新一次GPS数据 
        Input.location.Start(10,10); 
        // 等待 GPS初始化服务并返回状态
        int maxWait = 20;
        // 20 waits of 0.1 s give the service about two seconds to leave Initializing.
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(0.1f);
            maxWait--;
        }

        // cityInfo changes only when the service is Running and the conversion succeeds; otherwise
        // it keeps its earlier value, which is null before the first success.
        if (Input.location.status == LocationServiceStatus.Running && ShowMap.InputPosToBaiduGPS(Input.location.lastData.longitude, Input.location.lastData.latitude, out curLongtitude, out curLatitude))
        {
            //向上值班传递cityInfo
            cityInfo = ShowMap.GetProvinceCityBytPosition(curLongtitude,curLatitude);           
        }
    }

    public void StopGPS()
    {
        // Ends both the single reading and the 60-second loop.
        StopAllCoroutines();
    }

    /// <summary>
    /// 获取城市信息
    /// </summary>
    public string GetCityGps()
    {     
        return cityInfo;
    }

}
