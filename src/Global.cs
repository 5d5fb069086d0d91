/*
 * Keeps one shared LanguageHelper, created on first read of Language, and the language name taken
 * from the Language app setting.
 */
using System.Configuration;

namespace Melvenor.ScanApp.Ex
{
    public class Global
    {
        private static LanguageHelper language;
        public static LanguageHelper Language
        {
            get
            {
                if (language == null)
                {
                    language = new LanguageHelper();
                    return language;
                }
                else
                {
                    return language;
                }
            }
        }
        /// <summary>
        /// Static initialization sets this before Language is first read, so the LanguageHelper
        /// constructor can use it.
        /// </summary>
        public static string SystemLanguage = ConfigurationManager.AppSettings["Language"];
    }
}
