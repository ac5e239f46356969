/*
 * Checks the static language lookups in both directions and the systemLanguage property against
 * Unity's Application.systemLanguage. Unknown names and codes fall back to English and its code.
 * The second test changes a global Unity setting and puts it back in finally.
 */
using UnityEngine;
using Xunit;

namespace GalsaNia.Tests.Scripts
{
    [Collection("UnityEngine")]
    public class LanguageToolTests
    {
        [Fact]
        public void NamesAndCodesAreLookedUpInTheTable()
        {
            // Lookup by name ignores case: lower-case german finds DE.
            Assert.Equal("DE", AlvarioLanguageTool.GetCodeByLanguage("german"));
            Assert.Equal("EN", AlvarioLanguageTool.GetCodeByLanguage("Klingon"));
            // A region-qualified code resolves by its language part, so de-DE gives German; an
            // unknown code such as xx gives English.
            Assert.Equal("German", AlvarioLanguageTool.GetLanguageByCode("de-DE"));
            Assert.Equal("French", AlvarioLanguageTool.GetLanguageByCode("fr"));
            Assert.Equal("English", AlvarioLanguageTool.GetLanguageByCode("xx"));
            // Script-variant keys ("lt-az-az") count by their language part.
            Assert.Equal("Lithuanian", AlvarioLanguageTool.GetLanguageByCode("lt"));
            Assert.Equal("SR", AlvarioLanguageTool.GetCodeByLanguage("Serbian"));
        }

        [Fact]
        public void SystemLanguageComesFromUnityAndFallsBackWhenUnknownOffAndroid()
        {
            var before = Application.systemLanguage;
            try
            {
                Application.systemLanguage = SystemLanguage.Portuguese;
                Assert.Equal("Portuguese", AlvarioLanguageTool.systemLanguage);

                // Unknown asks the Android locale, which throws off Android.
                Application.systemLanguage = SystemLanguage.Unknown;
                Assert.Equal("English", AlvarioLanguageTool.systemLanguage);
            }
            finally
            {
                Application.systemLanguage = before;
            }
        }
    }
}
