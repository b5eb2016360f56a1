/*
 * Holds the text settings that drive an automated web portal session and lets an optional XML
 * script file override them. Each public field starts with a built-in default. InitializeWebScript
 * walks the file's elements and hands each start element to ProcessXmlElement, which copies its
 * text into the field tied to that element name. Settings absent from the file, and every setting
 * when the file does not exist, keep their defaults, so callers should run InitializeWebScript
 * before reading any field.
 */
using System.IO;

using System.Xml;

namespace WebEcs
{
    public class WebScript
    {
        /// <summary>
        /// Stays "0" unless the script file supplies a ScriptVersion element.
        /// </summary>
        public string sVersion = "0";

        public string sUploadDirectory = @"c:\norrimex\ecs\FirstPriority\Upload\";
        public string sDownloadDirectory = @"c:\norrimex\ecs\FirstPriority\Download\";

        public string sNavinetUrl = "https://navinet.navimedix.com";
        public string sNavinetHost = "navinet";
        public string sNavinetDomain = "navimedix.com";

        public string sNavinetMainFrame = "appContentFrame";
        public string sNavinetChildFrame = "childFrame";

        public string sNavinetUsernameEditbox = "LoginPortletUsername";
        public string sNavinetPasswordEditbox = "LoginPortletPassword";

        public string sNavinetLoginButton = "btnSignInSubmit";
        public string sNavinetSignInForm = "signInForm";

        public string sNavinetFirstPriorityLink = "Blue Cross NEPA/FPH";

        public string sAppContentFrameName = "appContentFrame";

        public string sProviderSelectionName = "DISPLAY_GroupOrProviderNumber";
        public string sReportTypeSelectionName = "DISPLAY_ReportType";
        public string sReportTypeHmoEraOption = "BlueCare HMO Professional ERA";
        public string sReportTypeFplicEraOption = "BlueCare FPLIC Professional ERA";

        /// <summary>
        /// Fixed location of the override file; the constants below are the element names it may
        /// contain.
        /// </summary>
        private const string FIRST_PRIORITY_SCRIPT_FILE = @"c:\norrimex\ecs\FirstPriority\EcsFirstPriorityScript.ccs";
        private const string SCRIPT_VERSION = "ScriptVersion";
        private const string UPLOAD_DIRECTORY = "UploadDirectory";
        private const string DOWNLOAD_DIRECTORY = "DownloadDirectory";
        private const string NAVINET_URL = "NavinetUrl";
        private const string NAVINET_HOST = "NavinetHost";
        private const string NAVINET_DOMAIN = "NavinetDomain";
        private const string NAVINET_MAIN_FRAME = "NavinetMainFrame";
        private const string NAVINET_CHILD_FRAME = "NavinetChildFrame";
        private const string NAVINET_USERNAME_EDITBOX = "NavinetUsernameEditbox";
        private const string NAVINET_PASSWORD_EDITBOX = "NavinetPasswordEditbox";
        private const string NAVINET_LOGIN_BUTTON = "NavinetLoginButton";
        private const string NAVINET_SIGN_IN_FORM = "NavinetSignInForm";
        private const string NAVINET_FIRST_PRIORITY_LINK = "NavinetFirstPriorityLink";
        private const string APP_CONTENT_FRAME_NAME = "AppContentFrameName";
        private const string PROVIDER_SELECTION_NAME = "ProviderSelectionName";
        private const string REPORT_TYPE_SELECTION_NAME = "ReportTypeSelectionName";
        private const string REPORT_TYPE_HMO_ERA_OPTION = "ReportTypeHmoEraOption";
        private const string REPORT_TYPE_FPLIC_ERA_OPTION = "ReportTypeFplicEraOption";

        public void InitializeWebScript()
        {
            // A missing file is not an error: it just leaves every default in place.
            if (File.Exists(FIRST_PRIORITY_SCRIPT_FILE))
            {
                using XmlTextReader reader = new XmlTextReader(FIRST_PRIORITY_SCRIPT_FILE);
                // Setting the resolver to null keeps the reader from fetching external resources
                // such as a referenced DTD.
                reader.XmlResolver = null;

                // Consumes the document's first node, such as an XML declaration, so that node
                // never reaches ProcessXmlElement.
                reader.Read();
                while (reader.Read())
                {
                    // IsStartElement also skips whitespace and comments to the next content node,
                    // so only element starts pass. Elements match by name at any nesting depth.
                    if (reader.IsStartElement())
                    {
                        ProcessXmlElement(reader);
                    }
                }
            }
        }

        public void ProcessXmlElement(XmlTextReader xtrReader)
        {
            // The checks are separate ifs, not else-ifs. After a match the reader sits on that
            // element's end tag, which has the same name, so no later check can match it.
            if (xtrReader.Name == SCRIPT_VERSION)
            {
                // Steps inside the element to its text node. For an element written as an open tag
                // directly followed by its close tag, this lands on the end tag instead, and
                // ReadString returns an empty string.
                xtrReader.Read();
                // ReadString collects the text up to the next markup and leaves the reader on the
                // end tag. The caller's next Read then moves past that end tag.
                sVersion = xtrReader.ReadString();
            }
            if (xtrReader.Name == UPLOAD_DIRECTORY)
            {
                xtrReader.Read();
                sUploadDirectory = xtrReader.ReadString();
            }
            if (xtrReader.Name == DOWNLOAD_DIRECTORY)
            {
                xtrReader.Read();
                sDownloadDirectory = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_URL)
            {
                xtrReader.Read();
                sNavinetUrl = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_HOST)
            {
                xtrReader.Read();
                sNavinetHost = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_DOMAIN)
            {
                xtrReader.Read();
                sNavinetDomain = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_MAIN_FRAME)
            {
                xtrReader.Read();
                sNavinetMainFrame = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_CHILD_FRAME)
            {
                xtrReader.Read();
                sNavinetChildFrame = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_USERNAME_EDITBOX)
            {
                xtrReader.Read();
                sNavinetUsernameEditbox = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_PASSWORD_EDITBOX)
            {
                xtrReader.Read();
                sNavinetPasswordEditbox = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_LOGIN_BUTTON)
            {
                xtrReader.Read();
                sNavinetLoginButton = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_SIGN_IN_FORM)
            {
                xtrReader.Read();
                sNavinetSignInForm = xtrReader.ReadString();
            }
            if (xtrReader.Name == NAVINET_FIRST_PRIORITY_LINK)
            {
                xtrReader.Read();
                sNavinetFirstPriorityLink = xtrReader.ReadString();
            }
            if (xtrReader.Name == APP_CONTENT_FRAME_NAME)
            {
                xtrReader.Read();
                sAppContentFrameName = xtrReader.ReadString();
            }
            if (xtrReader.Name == PROVIDER_SELECTION_NAME)
            {
                xtrReader.Read();
                sProviderSelectionName = xtrReader.ReadString();
            }
            if (xtrReader.Name == REPORT_TYPE_SELECTION_NAME)
            {
                xtrReader.Read();
                sReportTypeSelectionName = xtrReader.ReadString();
            }
            if (xtrReader.Name == REPORT_TYPE_HMO_ERA_OPTION)
            {
                xtrReader.Read();
                sReportTypeHmoEraOption = xtrReader.ReadString();
            }
            // This is the last check, so a new setting needs its own constant, field and if block
            // like the ones above.
            if (xtrReader.Name == REPORT_TYPE_FPLIC_ERA_OPTION)
            {
                xtrReader.Read();
                sReportTypeFplicEraOption = xtrReader.ReadString();
            }
        }
    }
}
