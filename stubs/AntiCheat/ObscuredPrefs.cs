// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredPrefs keeps its values in the PlayerPrefs stand-in,
// ints and strings apart as the real one does.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
    }
}

// Imported only. A namespace reaches another assembly only through a type in it, hence the internal markers.
namespace CodeStage.AntiCheat.Storage { static class Marker { } }
namespace CodeStage.AntiCheat.Detectors { static class Marker { } }
namespace CodeStage.AntiCheat.EasyInAppPurchase { static class Marker { } }
