/*
 * Checks how LanguageHelper fills its public text fields from an XML file named after
 * Global.SystemLanguage: texts come from the file, comment nodes are skipped, a missing file keeps
 * the built-in texts, and a file lacking one name stops translating there. Global.SystemLanguage
 * is shared static state, so each test sets it just before constructing a helper.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace Melvenor.ScanApp.Ex.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// Where LanguageHelper looks for a language's file: the program's folder and the name
        /// joined as they are.
        /// </summary>
        private static string LanguageFile(string language)
        {
            // Plain concatenation, so a base directory without a trailing separator puts the file
            // beside that folder rather than inside it.
            return AppDomain.CurrentDomain.BaseDirectory + language + ".xml";
        }

        /// <summary>
        /// The shipped en.xml, copied to where LanguageHelper looks when that differs: the test
        /// host's folder has no separator at its end.
        /// </summary>
        private static string English()
        {
            string path = LanguageFile("en");
            if (!File.Exists(path))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "en.xml"), path);
            return path;
        }

        private static string Text(LanguageHelper helper, string name)
        {
            // Reads a public field by name, so every element name in the file must match one.
            return (string)typeof(LanguageHelper).GetField(name).GetValue(helper);
        }

        [Fact]
        public void EnglishTextsComeFromTheLanguageFile()
        {
            Global.SystemLanguage = "en";
            English();

            LanguageHelper english = new LanguageHelper();

            Assert.Equal("Document Scanner", english.Title);
            Assert.Equal("Scan Mode", english.ScanPattern);
            Assert.Equal("Scanning from the ADF does not support 1200 DPI.", english.HintMsg36);

            // Comments in the file are not texts, however many there are.
            XmlDocument doc = new XmlDocument();
            doc.Load(English());
            doc.DocumentElement.PrependChild(doc.CreateComment("menus"));
            doc.DocumentElement.AppendChild(doc.CreateComment("messages"));
            doc.Save(LanguageFile("commented"));
            Global.SystemLanguage = "commented";
            LanguageHelper commented = new LanguageHelper();
            // Deleting right after construction shows the texts are all read in the constructor.
            File.Delete(LanguageFile("commented"));
            Assert.Equal("Document Scanner", commented.Title);
        }

        [Fact]
        public void ALanguageWithNoFileKeepsTheBuiltInTexts()
        {
            Global.SystemLanguage = "no-such-language";

            LanguageHelper builtIn = new LanguageHelper();

            Assert.Equal("扫描模式", builtIn.ScanPattern);
            Assert.Equal("ADF扫描方式不支持1200DPI。", builtIn.HintMsg36);
        }

        [Fact]
        public void AFileLackingANameTranslatesOnlyTheFieldsBoundBeforeIt()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(English());
            // Captured before the removal, so the indices follow the order of the full file.
            XmlNode[] names = doc.DocumentElement.ChildNodes.Cast<XmlNode>().ToArray();
            int missing = Array.FindIndex(names, n => n.Name == "ScanPattern");
            doc.DocumentElement.RemoveChild(names[missing]);
            doc.Save(LanguageFile("partial"));
            Global.SystemLanguage = "no-such-language";
            // Built-in texts for comparison, made before SystemLanguage points at the partial
            // file.
            LanguageHelper builtIn = new LanguageHelper();
            Global.SystemLanguage = "partial";

            LanguageHelper partial = new LanguageHelper();
            File.Delete(LanguageFile("partial"));

            for (int i = 0; i < names.Length; i++)
            {
                // Names before the removed one take the file's text; the removed name and every
                // name after it keep the built-in text.
                string expected = i < missing ? names[i].InnerText : Text(builtIn, names[i].Name);
                Assert.Equal(expected, Text(partial, names[i].Name));
            }
        }
    }
}
