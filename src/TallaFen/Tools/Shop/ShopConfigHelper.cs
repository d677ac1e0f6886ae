/*
 * Stores each shop item's activated flag in one PlayerPrefs string and parses it back into a map
 * from name to flag. SaveConfig replaces the whole string, so an item left out of pItems loses its
 * saved flag. LoadConfig returns an empty map when nothing is saved.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// Keeps which items are activated in PlayerPrefs, as "name:1;name:0".
    /// </summary>
    public static class ShopConfigHelper
    {
        private const string KEY_CONFIG = "ShopConfig";

        public static void SaveConfig(IEnumerable<IShopItem> pItems)
        {
            List<string> parts = new List<string>();
            foreach (var item in pItems)
            {
                parts.Add(item.Name + ":" + (item.IsActivated ? 1 : 0));
            }
            PlayerPrefs.SetString(KEY_CONFIG, string.Join(";", parts.ToArray()));
        }

        public static Dictionary<string, bool> LoadConfig()
        {
            var config = new Dictionary<string, bool>();
            string data = PlayerPrefs.GetString(KEY_CONFIG);
            if (string.IsNullOrEmpty(data))
            {
                return config;
            }
            foreach (var part in data.Split(';'))
            {
                // The last colon splits each part, so a name can itself hold colons. For example,
                // "a:b:1" gives the name "a:b" with true.
                int index = part.LastIndexOf(':');
                // Any value other than "1" reads as false. A name that appears twice keeps its
                // later value.
                config[part.Substring(0, index)] = part.Substring(index + 1) == "1";
            }
            return config;
        }
    }
}
