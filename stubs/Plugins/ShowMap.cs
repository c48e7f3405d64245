// Stand-in for the map SDK wrapper: converts the device's WGS-84 coordinates to the map's
// BD-09 ones with the public conversion formulas, and names the province and city of the nearest
// entry of a small table of cities.
using System;

public class ShowMap
{
    static readonly string[,] cities =
    {
        { "北京市", "北京市", "116.407", "39.904" }, { "上海市", "上海市", "121.473", "31.230" },
        { "天津市", "天津市", "117.200", "39.084" }, { "重庆市", "重庆市", "106.551", "29.563" },
        { "安徽省", "合肥市", "117.227", "31.820" }, { "安徽省", "安庆市", "117.063", "30.543" },
        { "江苏省", "南京市", "118.797", "32.060" }, { "江苏省", "苏州市", "120.585", "31.299" },
        { "浙江省", "杭州市", "120.155", "30.274" }, { "浙江省", "宁波市", "121.550", "29.875" },
        { "广东省", "广州市", "113.264", "23.129" }, { "广东省", "深圳市", "114.058", "22.543" },
        { "山东省", "济南市", "117.000", "36.675" }, { "山东省", "青岛市", "120.383", "36.067" },
        { "河南省", "郑州市", "113.625", "34.747" }, { "河北省", "石家庄市", "114.515", "38.042" },
        { "湖北省", "武汉市", "114.305", "30.593" }, { "湖南省", "长沙市", "112.939", "28.228" },
        { "四川省", "成都市", "104.066", "30.573" }, { "福建省", "福州市", "119.296", "26.074" },
        { "江西省", "南昌市", "115.858", "28.683" }, { "陕西省", "西安市", "108.940", "34.341" },
        { "辽宁省", "沈阳市", "123.431", "41.806" }, { "黑龙江省", "哈尔滨市", "126.535", "45.802" },
        { "吉林省", "长春市", "125.324", "43.817" }, { "山西省", "太原市", "112.549", "37.871" },
        { "云南省", "昆明市", "102.833", "24.880" }, { "贵州省", "贵阳市", "106.631", "26.648" },
    };

    static bool OutOfChina(double lon, double lat)
    {
        return lon < 72.004 || lon > 137.8347 || lat < 0.8293 || lat > 55.8271;
    }

    static double ShiftLat(double x, double y)
    {
        double r = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x));
        r += (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0;
        r += (20.0 * Math.Sin(y * Math.PI) + 40.0 * Math.Sin(y / 3.0 * Math.PI)) * 2.0 / 3.0;
        r += (160.0 * Math.Sin(y / 12.0 * Math.PI) + 320 * Math.Sin(y * Math.PI / 30.0)) * 2.0 / 3.0;
        return r;
    }

    static double ShiftLon(double x, double y)
    {
        double r = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x));
        r += (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0;
        r += (20.0 * Math.Sin(x * Math.PI) + 40.0 * Math.Sin(x / 3.0 * Math.PI)) * 2.0 / 3.0;
        r += (150.0 * Math.Sin(x / 12.0 * Math.PI) + 300.0 * Math.Sin(x / 30.0 * Math.PI)) * 2.0 / 3.0;
        return r;
    }

    /// <summary>WGS-84 to BD-09 (through GCJ-02); false for a position outside China, where the map has no data.</summary>
    public static bool InputPosToBaiduGPS(float lon, float lat, out double bdLon, out double bdLat)
    {
        bdLon = bdLat = 0;
        if (OutOfChina(lon, lat)) return false;
        const double a = 6378245.0, ee = 0.00669342162296594323;
        double dLat = ShiftLat(lon - 105.0, lat - 35.0), dLon = ShiftLon(lon - 105.0, lat - 35.0);
        double radLat = lat / 180.0 * Math.PI;
        double magic = 1 - ee * Math.Sin(radLat) * Math.Sin(radLat);
        double sqrtMagic = Math.Sqrt(magic);
        double gcjLat = lat + dLat * 180.0 / ((a * (1 - ee)) / (magic * sqrtMagic) * Math.PI);
        double gcjLon = lon + dLon * 180.0 / (a / sqrtMagic * Math.Cos(radLat) * Math.PI);
        double xPi = Math.PI * 3000.0 / 180.0;
        double z = Math.Sqrt(gcjLon * gcjLon + gcjLat * gcjLat) + 0.00002 * Math.Sin(gcjLat * xPi);
        double theta = Math.Atan2(gcjLat, gcjLon) + 0.000003 * Math.Cos(gcjLon * xPi);
        bdLon = z * Math.Cos(theta) + 0.0065;
        bdLat = z * Math.Sin(theta) + 0.006;
        return true;
    }

    /// <summary>Province and city of the nearest city in the table, e.g. "安徽省安庆市"; a municipality is named once, e.g. "北京市".</summary>
    public static string GetProvinceCityBytPosition(double lon, double lat)
    {
        int best = 0;
        double bestDist = double.MaxValue;
        for (int i = 0; i < cities.GetLength(0); i++)
        {
            double dx = lon - double.Parse(cities[i, 2]), dy = lat - double.Parse(cities[i, 3]);
            if (dx * dx + dy * dy < bestDist)
            {
                bestDist = dx * dx + dy * dy;
                best = i;
            }
        }
        return cities[best, 0] == cities[best, 1] ? cities[best, 1] : cities[best, 0] + cities[best, 1];
    }
}
