// Replacement of the platform's web service: the service-city panel and the GPS city.
namespace ColdChainServer;

public static partial class CarCitySelectedScene
{
    /// <summary>The cities of a province from the city table.</summary>
    public static Reply GetCityInfo(Call c)
    {
        var reply = Reply.Ok();
        reply["Data"] = c.Store.Cities.Where(r => r.Get("province") == c["province"]).Select(r => r.Get("cityNmCn")).ToList();
        return reply;
    }

    /// <summary>Keeps the chosen city as the user's.</summary>
    public static Reply SaveCityInfo(Call c) => Keep(c, c["cityInfo"]);

    /// <summary>Keeps the city the device's GPS found as the user's.</summary>
    public static Reply SaveGPSInfo(Call c) => Keep(c, c["currentCity"]);

    static Reply Keep(Call c, string city)
    {
        c.User.City = city;
        return Reply.Ok();
    }
}
