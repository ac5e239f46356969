/*
 * Stores a player identifier in PlayerPrefs under one fixed key. GetUniqueDeviceIdentifier returns
 * the stored value if it is not empty. Otherwise it builds a new one from device id, model,
 * operating system, current time, two random numbers and the salt, optionally hashes it, and saves
 * it. The Identifier getter gives an empty string when nothing is stored.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

namespace Alvario
{
    public static class UniqueIdentifier
    {
        private const string PlayerPrefsIdentifier = "PlayerId";

        public static string Identifier
        {
            get { return LoadIdentifier(); }
            // Overwrites the stored value as given, with no check.
            set { SaveIdentifier(value); }
        }

        public static void DeleteIdentifier()
        {
            if (!PlayerPrefs.HasKey(PlayerPrefsIdentifier))
            {
                return;
            }
            PlayerPrefs.DeleteKey(PlayerPrefsIdentifier);
        }

        public static string GetUniqueDeviceIdentifier(bool hash, string salt)
        {
            var identifier = LoadIdentifier();
            // A stored empty string counts as missing, so a new identifier replaces it.
            if (!string.IsNullOrEmpty(identifier))
            {
                return identifier;
            }

            identifier = GenerateNewIdentifier(hash, salt);
            SaveIdentifier(identifier);
            return identifier;
        }
		
        private static string GenerateNewIdentifier(bool hash, string salt)
        {
            var identifier = UnityEngine.SystemInfo.deviceUniqueIdentifier + "|" +
                             UnityEngine.SystemInfo.deviceModel + "|" +
                             UnityEngine.SystemInfo.operatingSystem + "|" +
                             DateTime.Now + "|" + 
                             UnityEngine.Random.Range(1, 99999999) + 
                             UnityEngine.Random.Range(1, 99999999) + "|" + salt;
            if (hash)
            {            
                // SHA-512 yields 64 bytes; BitConverter writes them as dash-separated hex pairs,
                // and removing the dashes leaves 128 uppercase hex characters.
                identifier = BitConverter.ToString(new SHA512Managed().ComputeHash(Encoding.UTF8.GetBytes(identifier))).Replace("-", string.Empty);
            }
            return identifier;
        }

        private static string LoadIdentifier()
        {
            return PlayerPrefs.HasKey(PlayerPrefsIdentifier) ? 
                PlayerPrefs.GetString(PlayerPrefsIdentifier) : string.Empty;
        }

        private static void SaveIdentifier(string identifier)
        {
            PlayerPrefs.SetString(PlayerPrefsIdentifier, identifier);
        }
    }
}
