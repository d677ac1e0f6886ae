/*
 * Reads the screen's pixels into an RGB texture with no alpha, encodes it as PNG and writes it to
 * one fixed file. Each shot overwrites the last one, and GetPicturePath gives the same path to the
 * code that shares it.
 */
using System.IO;
using UnityEngine;

namespace TallaFen.Tools.ADS
{
    /// <summary>
    /// Saves the whole screen as a PNG under Application.persistentDataPath for sharing.
    /// </summary>
    public static class ShopScreenShotUtil
    {
        private const string FILE_NAME = "ShopLotteryShare.png";

        public static void Shot()
        {
            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();
            File.WriteAllBytes(GetPicturePath(), tex.EncodeToPNG());
        }

        public static string GetPicturePath()
        {
            return Application.persistentDataPath + "/" + FILE_NAME;
        }
    }
}
