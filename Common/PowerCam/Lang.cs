using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    /// <summary>
    /// The UI strings of the programs, read from res.xml:
    /// <code>
    /// &lt;res&gt;
    ///   &lt;form name="frmEditor"&gt;
    ///     &lt;string key="msgIsSave"&gt;Save changes?&lt;/string&gt;
    ///   &lt;/form&gt;
    /// &lt;/res&gt;
    /// </code>
    /// A key names a message, or the field name of a control, menu item or column of that form
    /// whose text FormCultureLanguage sets (an image button's entry is its tooltip, left to the
    /// form); the key "$this" is the form's own caption. The two
    /// characters \n in a text stand for a line break. Without a call to Init the file beside the
    /// program is read at first use.
    /// </summary>
    public class Lang
    {
        public const string FILE_NAME = "res.xml";
        public const string FORM_TEXT_KEY = "$this";

        private static Dictionary<string, Dictionary<string, string>> m_dictForms;

        /// <summary>
        /// Loads the strings of strPath. A missing or unreadable file falls back to the res.xml
        /// beside the program.
        /// </summary>
        public static void Init(string strPath)
        {
            m_dictForms = Load(strPath) ?? Load(FindDefaultFile());
            if (m_dictForms == null)
            {
                m_dictForms = new Dictionary<string, Dictionary<string, string>>();
            }
        }

        /// <summary>
        /// The text of strKey in the form strForm, or strDefault when res.xml has no such entry.
        /// </summary>
        public static string GetResource(string strForm, string strKey, string strDefault)
        {
            Dictionary<string, string> dictKeys = GetForm(strForm);
            string strText;
            if (dictKeys != null && strKey != null && dictKeys.TryGetValue(strKey, out strText))
            {
                return strText;
            }
            return strDefault;
        }

        /// <summary>
        /// Sets the caption of the form and the text of each of its controls, menu and tool strip
        /// items and list columns whose field name has an entry for the form in res.xml. Controls
        /// without a field are matched by their Name.
        /// </summary>
        public static void FormCultureLanguage(Form form)
        {
            if (form == null)
            {
                return;
            }
            Dictionary<string, string> dictKeys = GetForm(form.Name);
            if (dictKeys == null || dictKeys.Count == 0)
            {
                return;
            }

            string strText;
            if (dictKeys.TryGetValue(FORM_TEXT_KEY, out strText))
            {
                form.Text = strText;
            }

            // The designer keeps every component in a field named after it, including menu items
            // and column headers that are not in the Controls tree.
            for (Type type = form.GetType(); type != null && type != typeof(Form); type = type.BaseType)
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                foreach (FieldInfo field in fields)
                {
                    if (!dictKeys.TryGetValue(field.Name, out strText))
                    {
                        continue;
                    }
                    SetText(field.GetValue(form), strText);
                }
            }

            SetControlTexts(form.Controls, dictKeys);
        }

        private static void SetControlTexts(Control.ControlCollection controls, Dictionary<string, string> dictKeys)
        {
            foreach (Control control in controls)
            {
                string strText;
                if (!string.IsNullOrEmpty(control.Name) && dictKeys.TryGetValue(control.Name, out strText))
                {
                    SetText(control, strText);
                }
                // A user control's children belong to it, not to the form.
                if (!(control is UserControl))
                {
                    SetControlTexts(control.Controls, dictKeys);
                }
            }
        }

        private static void SetText(object target, string strText)
        {
            // An image button shows only its images (and a text the form sets itself); the entry
            // of its name is the tooltip that the form reads with GetResource.
            if (target is BasicUtility.ImageButton)
            {
                return;
            }
            if (target is Control)
            {
                ((Control)target).Text = strText;
            }
            else if (target is ToolStripItem)
            {
                ((ToolStripItem)target).Text = strText;
            }
            else if (target is ColumnHeader)
            {
                ((ColumnHeader)target).Text = strText;
            }
            else if (target is MenuItem)
            {
                ((MenuItem)target).Text = strText;
            }
        }

        private static Dictionary<string, string> GetForm(string strForm)
        {
            if (m_dictForms == null)
            {
                Init(FindDefaultFile());
            }
            Dictionary<string, string> dictKeys;
            if (strForm != null && m_dictForms.TryGetValue(strForm, out dictKeys))
            {
                return dictKeys;
            }
            return null;
        }

        /// <summary>
        /// res.xml beside the program: the folder of the started exe, else the application base
        /// folder (a test host), else the folder of this library.
        /// </summary>
        private static string FindDefaultFile()
        {
            List<string> listDirs = new List<string>();
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null && !string.IsNullOrEmpty(entry.Location))
            {
                listDirs.Add(Path.GetDirectoryName(entry.Location));
            }
            listDirs.Add(AppDomain.CurrentDomain.BaseDirectory);
            listDirs.Add(Path.GetDirectoryName(typeof(Lang).Assembly.Location));
            foreach (string strDir in listDirs)
            {
                string strFile = Path.Combine(strDir, FILE_NAME);
                if (File.Exists(strFile))
                {
                    return strFile;
                }
            }
            return null;
        }

        private static Dictionary<string, Dictionary<string, string>> Load(string strPath)
        {
            if (string.IsNullOrEmpty(strPath) || !File.Exists(strPath))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(strPath);
            }
            catch (XmlException)
            {
                return null;
            }

            Dictionary<string, Dictionary<string, string>> dictForms = new Dictionary<string, Dictionary<string, string>>();
            foreach (XmlElement formNode in doc.SelectNodes("res/form"))
            {
                string strForm = formNode.GetAttribute("name");
                Dictionary<string, string> dictKeys;
                if (!dictForms.TryGetValue(strForm, out dictKeys))
                {
                    dictKeys = new Dictionary<string, string>();
                    dictForms[strForm] = dictKeys;
                }
                foreach (XmlElement stringNode in formNode.SelectNodes("string"))
                {
                    dictKeys[stringNode.GetAttribute("key")] = stringNode.InnerText.Replace("\\n", "\n");
                }
            }
            return dictForms;
        }
    }
}
