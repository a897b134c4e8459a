// Stand-in for the TimeZoneDB web API the tournament reads its clock from; there is no network
// here. Register() routes the API's host to it: it answers this machine's current time in the
// zone asked for (UTC if the zone is unknown) as the API's JSON: status, zoneName and the local
// time as seconds since 1970.
using System;
using System.Text;
using System.Web;
using UnityEngine;

public static class TimeZoneDb
{
	public static void Register()
	{
		Host.RouteWeb("api.timezonedb.com", Answer);
	}

	static byte[] Answer(string url)
	{
		string zone = HttpUtility.ParseQueryString(new Uri(url).Query)["zone"] ?? "UTC";
		TimeZoneInfo timeZone;
		try
		{
			timeZone = TimeZoneInfo.FindSystemTimeZoneById(zone);
		}
		catch (TimeZoneNotFoundException)
		{
			timeZone = TimeZoneInfo.Utc;
		}
		DateTime local = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZone);
		long seconds = (long)(local - new DateTime(1970, 1, 1)).TotalSeconds;
		return Encoding.UTF8.GetBytes("{\"status\":\"OK\",\"message\":\"\",\"zoneName\":\"" + zone + "\",\"timestamp\":" + seconds + "}");
	}
}
