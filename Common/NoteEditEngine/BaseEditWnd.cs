using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using NoteEditEngine.Notes;

// The editor's canvas (Editor.EditorNoteEditWnd) draws, hit-tests and edits notes through the
// engine's internal members.
[assembly: InternalsVisibleTo("Editor")]

namespace NoteEditEngine
{
    /// <summary>
    /// The base of a note canvas, and the engine's project-wide parts: the host's callbacks, the
    /// shared text editor, and the notes' XML.
    ///
    /// XML: each note is an "object" element (attributes type, alias, start, end, pause, visible,
    /// startAni, endAni, left, top, right, bottom, and the kind's own attributes and children),
    /// appended to the element given; chroma keys are "chromakey" children (color, tolerance,
    /// softness) with the colour space in the "colorSpace" attribute.
    /// </summary>
    public class BaseEditWnd : UserControl
    {
        private const string XML_CHROMAKEY = "chromakey";

        public static IModeChecker m_IModeChecker;
        public static IProjectOp m_IProject;
        public static TextEditor m_TextEditor;

        public BaseEditWnd()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        /// <summary>
        /// Appends the notes to eParent. bForPlayer writes what the player needs to draw them
        /// (full picture paths) and leaves hidden notes out; bWithSelection keeps which notes are
        /// selected; nAtTime, when not -1, keeps only the notes shown at that source time.
        /// </summary>
        public static void DumpNoteToXml(XmlDocument doc, List<CNoteObject> listNote, XmlElement eParent,
                                         bool bForPlayer, bool bWithSelection, int nAtTime)
        {
            foreach (CNoteObject note in listNote)
            {
                if (nAtTime != -1 && !(note.m_nStartTime <= nAtTime && nAtTime < note.m_nEndTime))
                    continue;
                if (bForPlayer && !note.m_bVisible)
                    continue;
                eParent.AppendChild(note.ToXml(doc, bForPlayer, bWithSelection));
            }
        }

        /// <summary>
        /// Reads the "object" children of eRoot into listNote. Pictures are looked for in
        /// strImgRefPath and played recordings in strFsRefPath; a reference path that begins with
        /// a separator is taken under strWorkingPath when that is given. Pictures also go to
        /// listStamp, text boxes to listText and freehand strokes to listStroke, when those are
        /// other lists than listNote. bWithSelection restores which notes were selected.
        /// </summary>
        public static void ParseXmlToNote(XmlElement eRoot, XmlDocument doc, List<CNoteObject> listNote,
                                          List<CNoteObject> listStamp, List<CNoteObject> listText, List<CNoteObject> listStroke,
                                          string strFsRefPath, string strImgRefPath, string strWorkingPath, bool bWithSelection)
        {
            strFsRefPath = ResolveRefPath(strFsRefPath, strWorkingPath);
            strImgRefPath = ResolveRefPath(strImgRefPath, strWorkingPath);
            foreach (XmlNode node in eRoot.ChildNodes)
            {
                XmlElement e = node as XmlElement;
                if (e == null || e.Name != CNoteObject.XML_OBJECT)
                    continue;
                CNoteObject note = CNoteObject.FromXml(e, strFsRefPath, strImgRefPath, bWithSelection);
                if (note == null)
                    continue;
                listNote.Add(note);
                if (note is CNoteImage)
                    AddToOtherList(listStamp, listNote, note);
                else if (note.m_type == TypeOfNote.Text || note.m_type == TypeOfNote.TextVertical)
                    AddToOtherList(listText, listNote, note);
                else if (note.m_type == TypeOfNote.FreeForm || note.m_type == TypeOfNote.Pen || note.m_type == TypeOfNote.HighLighter)
                    AddToOtherList(listStroke, listNote, note);
            }
        }

        private static void AddToOtherList(List<CNoteObject> list, List<CNoteObject> listNote, CNoteObject note)
        {
            if (list != null && list != listNote)
                list.Add(note);
        }

        /// <summary>
        /// "\images" under "/prj" is "/prj/images"; a path without a leading separator, or with
        /// no working path, stays as it is.
        /// </summary>
        internal static string ResolveRefPath(string strRefPath, string strWorkingPath)
        {
            if (string.IsNullOrEmpty(strWorkingPath) || string.IsNullOrEmpty(strRefPath))
                return strRefPath ?? "";
            if (strRefPath[0] != '\\' && strRefPath[0] != '/')
                return strRefPath;
            return Path.Combine(strWorkingPath, strRefPath.Replace('\\', '/').TrimStart('/'));
        }

        public static void DumpChromaKeyInfo(XmlDocument doc, XmlElement e, NoteEditApi.ChromaKeyInfo[] arrayKey, int nColorSpaceType)
        {
            CNoteObject.SetInt(e, "colorSpace", nColorSpaceType);
            if (arrayKey == null)
                return;
            foreach (NoteEditApi.ChromaKeyInfo key in arrayKey)
            {
                XmlElement eKey = doc.CreateElement(XML_CHROMAKEY);
                CNoteObject.SetColor(eKey, "color", key.m_clrKey);
                CNoteObject.SetInt(eKey, "tolerance", key.m_nTolerance);
                CNoteObject.SetInt(eKey, "softness", key.m_nSoftness);
                e.AppendChild(eKey);
            }
        }

        /// <summary>
        /// Reads the chroma keys written by DumpChromaKeyInfo (direct children of e only). Without
        /// a colour space attribute nColorSpaceType keeps its value.
        /// </summary>
        public static void ParseChromaKeyInfo(XmlElement e, ref NoteEditApi.ChromaKeyInfo[] arrayKey, ref int nColorSpaceType)
        {
            List<NoteEditApi.ChromaKeyInfo> listKey = new List<NoteEditApi.ChromaKeyInfo>();
            foreach (XmlNode node in e.ChildNodes)
            {
                XmlElement eKey = node as XmlElement;
                if (eKey == null || eKey.Name != XML_CHROMAKEY)
                    continue;
                NoteEditApi.ChromaKeyInfo key = new NoteEditApi.ChromaKeyInfo();
                key.m_clrKey = CNoteObject.GetColor(eKey, "color", System.Drawing.Color.Green);
                key.m_nTolerance = CNoteObject.GetInt(eKey, "tolerance", 0);
                key.m_nSoftness = CNoteObject.GetInt(eKey, "softness", 0);
                listKey.Add(key);
            }
            arrayKey = listKey.ToArray();
            nColorSpaceType = CNoteObject.GetInt(e, "colorSpace", nColorSpaceType);
        }

        /// <summary>
        /// Notes pasted from another project: their pictures are copied into strDstRefPath (a
        /// picture lacking its own folder is looked for in strSrcRefPath). A different picture
        /// already there under the same name makes the copy take a new name.
        /// </summary>
        public static void CheckPastedObject(List<CNoteObject> listNote, string strSrcRefPath, string strDstRefPath)
        {
            foreach (CNoteObject note in listNote)
            {
                if (note is CNoteGroup)
                {
                    CheckPastedObject(((CNoteGroup)note).m_listChild, strSrcRefPath, strDstRefPath);
                    continue;
                }
                CNoteImage img = note as CNoteImage;
                if (img == null)
                    continue;
                string strSrcFolder = string.IsNullOrEmpty(img.m_strReferencePath) ? strSrcRefPath : img.m_strReferencePath;
                string strSrc = Path.Combine(strSrcFolder, img.m_strFilePath);
                if (Path.GetFullPath(strSrcFolder) == Path.GetFullPath(strDstRefPath))
                    continue;
                if (!File.Exists(strSrc))
                {
                    if (m_IProject != null)
                        m_IProject.SetLoadProjectImageMissing();
                    continue;
                }
                Directory.CreateDirectory(strDstRefPath);
                string strName = img.m_strFilePath;
                string strDst = Path.Combine(strDstRefPath, strName);
                for (int n = 1; File.Exists(strDst) && !IsSameFile(strSrc, strDst); n++)
                {
                    strName = Path.GetFileNameWithoutExtension(img.m_strFilePath) + "_" + n + Path.GetExtension(img.m_strFilePath);
                    strDst = Path.Combine(strDstRefPath, strName);
                }
                if (!File.Exists(strDst))
                    File.Copy(strSrc, strDst);
                img.m_strFilePath = strName;
                img.m_strReferencePath = strDstRefPath;
            }
        }

        private static bool IsSameFile(string strA, string strB)
        {
            byte[] a = File.ReadAllBytes(strA);
            byte[] b = File.ReadAllBytes(strB);
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }
    }
}
