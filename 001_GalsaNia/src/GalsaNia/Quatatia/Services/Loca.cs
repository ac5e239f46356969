using System;
using System.Collections.Generic;
using System.IO;

namespace GalsaNia.Quatatia.Services
{
    /// <summary>
    /// Translated texts, read from loca/&lt;language code&gt;.txt beside the game (one "key=text" a
    /// line; English when the system language has no file). Placeholders are written {name}.
    /// </summary>
    public static class Loca
    {
        private static Dictionary<string, string> _texts;

        /// <summary>
        /// A missing key gives the key itself.
        /// </summary>
        public static string Get(string key, params string[] namesAndValues)
        {
            string text;
            if (!Texts.TryGetValue(key, out text))
                text = key;
            for (var i = 0; i + 1 < namesAndValues.Length; i += 2)
                text = text.Replace("{" + namesAndValues[i] + "}", namesAndValues[i + 1]);
            return text;
        }

        private static Dictionary<string, string> Texts
        {
            get
            {
                if (_texts == null)
                {
                    _texts = new Dictionary<string, string>();
                    var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "loca");
                    var file = Path.Combine(folder, AlvarioLanguageTool.GetCodeByLanguage(AlvarioLanguageTool.systemLanguage) + ".txt");
                    if (!File.Exists(file))
                        file = Path.Combine(folder, "EN.txt");
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var split = line.IndexOf('=');
                        if (split > 0)
                            _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
                    }
                }
                return _texts;
            }
        }
    }
}
