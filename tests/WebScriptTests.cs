/*
 * Tests how WebScript loads its settings: each test writes a script file at the fixed path inside
 * a fresh temporary folder, runs InitializeWebScript there, and reads the public fields back by
 * reflection. Initialize changes the process-wide current folder and restores it in finally.
 * AssertDefaultsExcept compares every public field with a new instance's value, so the tests never
 * hard-code defaults. ProcessXmlElement is also called directly on a reader placed on one element.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

using Xunit;

namespace WebEcs.Tests
{
    /// <summary>
    /// All tests are in one class, so the ones that change the current folder never run in parallel.
    /// </summary>
    public class WebScriptTests
    {
        // On Linux the fixed path is one file name in the current folder.
        private const string SCRIPT_FILE = @"c:\norrimex\ecs\FirstPriority\EcsFirstPriorityScript.ccs";

        /// <summary>
        /// Runs InitializeWebScript in a new temporary folder, holding the script file when
        /// sScript is not null, then removes the folder.
        /// </summary>
        private static WebScript Initialize(string sScript)
        {
            // Saved before the folder change so finally can restore it even when
            // InitializeWebScript throws.
            string sOldFolder = Directory.GetCurrentDirectory();
            string sFolder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                Directory.SetCurrentDirectory(sFolder);
                if (sScript != null)
                {
                    // Written after the folder change, so on Linux the file lands inside the
                    // temporary folder and is deleted with it.
                    File.WriteAllText(SCRIPT_FILE, sScript);
                }
                WebScript webScript = new WebScript();
                webScript.InitializeWebScript();
                return webScript;
            }
            finally
            {
                // This runs after a throw too, so the malformed-file test also checks that the
                // file was released.
                if (sScript != null)
                {
                    // Opening the file with no sharing fails while InitializeWebScript still holds it.
                    new FileStream(SCRIPT_FILE, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                }
                // Restored before the delete, so the process is no longer inside the folder being
                // removed.
                Directory.SetCurrentDirectory(sOldFolder);
                Directory.Delete(sFolder, true);
            }
        }

        /// <summary>
        /// Asserts that every public field equals a new WebScript's default, except those in changed.
        /// </summary>
        private static void AssertDefaultsExcept(WebScript webScript, params string[] changed)
        {
            WebScript defaults = new WebScript();
            foreach (FieldInfo fiField in typeof(WebScript).GetFields())
            {
                // IndexOf returns -1 for a name not in changed, so only unlisted fields are
                // compared. With no names, as in the no-file test, every field is compared.
                if (System.Array.IndexOf(changed, fiField.Name) < 0)
                {
                    Assert.Equal(fiField.GetValue(defaults), fiField.GetValue(webScript));
                }
            }
        }

        [Fact]
        public void NoScriptFileKeepsEveryDefault()
        {
            // Null writes no file, so InitializeWebScript must handle a missing file and change no
            // field.
            WebScript webScript = Initialize(null);
            AssertDefaultsExcept(webScript);
        }

        [Fact]
        public void ScriptFileOverridesEachNamedField()
        {
            // Maps each XML element name to the field it should set. The names differ, for example
            // ScriptVersion sets sVersion.
            Dictionary<string, string> fields = new Dictionary<string, string>
            {
                { "ScriptVersion", "sVersion" },
                { "UploadDirectory", "sUploadDirectory" },
                { "DownloadDirectory", "sDownloadDirectory" },
                { "NavinetUrl", "sNavinetUrl" },
                { "NavinetHost", "sNavinetHost" },
                { "NavinetDomain", "sNavinetDomain" },
                { "NavinetMainFrame", "sNavinetMainFrame" },
                { "NavinetChildFrame", "sNavinetChildFrame" },
                { "NavinetUsernameEditbox", "sNavinetUsernameEditbox" },
                { "NavinetPasswordEditbox", "sNavinetPasswordEditbox" },
                { "NavinetLoginButton", "sNavinetLoginButton" },
                { "NavinetSignInForm", "sNavinetSignInForm" },
                { "NavinetFirstPriorityLink", "sNavinetFirstPriorityLink" },
                { "AppContentFrameName", "sAppContentFrameName" },
                { "ProviderSelectionName", "sProviderSelectionName" },
                { "ReportTypeSelectionName", "sReportTypeSelectionName" },
                { "ReportTypeHmoEraOption", "sReportTypeHmoEraOption" },
                { "ReportTypeFplicEraOption", "sReportTypeFplicEraOption" },
            };
            // NavinetUrl comes first with "first" and again later with "new NavinetUrl", so the
            // expected value shows that the later element wins. The comment and the Unknown
            // element must be skipped.
            string sScript = "<?xml version=\"1.0\"?>\n<!-- settings -->\n<WebScript>\n"
                + "  <NavinetUrl>first</NavinetUrl>\n  <Unknown>ignored</Unknown>\n";
            foreach (string sElement in fields.Keys)
            {
                sScript += "  <" + sElement + ">new " + sElement + "</" + sElement + ">\n";
            }
            WebScript webScript = Initialize(sScript + "</WebScript>\n");

            // The map has 18 entries, so a newly added public field fails here until it is mapped.
            Assert.Equal(18, typeof(WebScript).GetFields().Length);
            foreach (KeyValuePair<string, string> field in fields)
            {
                // For example, the NavinetHost element carries "new NavinetHost", which must end
                // up in sNavinetHost.
                Assert.Equal("new " + field.Key, typeof(WebScript).GetField(field.Value).GetValue(webScript));
            }
        }

        [Fact]
        public void ScriptFileWithoutDeclarationIsRead()
        {
            WebScript webScript = Initialize("<WebScript><ScriptVersion>2</ScriptVersion><NavinetHost>portal</NavinetHost></WebScript>");
            Assert.Equal("2", webScript.sVersion);
            Assert.Equal("portal", webScript.sNavinetHost);
            AssertDefaultsExcept(webScript, "sVersion", "sNavinetHost");
        }

        [Fact]
        public void MalformedScriptFileThrowsAndIsClosed()
        {
            // ScriptVersion is never closed. If the file were still open, the FileShare.None open
            // in Initialize's finally would throw an IOException in place of the XmlException, and
            // this test would fail.
            Assert.Throws<XmlException>(() => Initialize("<WebScript><ScriptVersion>2</WebScript>"));
        }

        [Fact]
        public void ProcessXmlElementSetsOnlyTheMatchingField()
        {
            WebScript webScript = new WebScript();
            XmlTextReader reader = new XmlTextReader(new StringReader("<DownloadDirectory>/srv/down/</DownloadDirectory>"));
            // Moves the reader onto the element node before the call.
            reader.MoveToContent();
            webScript.ProcessXmlElement(reader);
            Assert.Equal("/srv/down/", webScript.sDownloadDirectory);
            AssertDefaultsExcept(webScript, "sDownloadDirectory");

            reader = new XmlTextReader(new StringReader("<Unknown>/srv/down/</Unknown>"));
            reader.MoveToContent();
            // A fresh instance, so the earlier change to sDownloadDirectory does not count here.
            webScript = new WebScript();
            webScript.ProcessXmlElement(reader);
            AssertDefaultsExcept(webScript);
        }
    }
}
