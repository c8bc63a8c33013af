/*
 * Snake_case field names match JSON keys of a nested response; JsonUtility skips any key not
 * declared here.
 */
using UnityEngine;

[System.Serializable]
public class TimeServer
{
    public string country_code;
    public Location location;
    public TimeZone time_zone;
}
[System.Serializable]
public class TimeZone
{ 
    public string id;
}
[System.Serializable]
public class Location
{ 
    public string country_flag;
}
