using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace PowerCam
{
    /// <summary>
    /// The project file project.fsp:
    /// <code>
    /// &lt;powercam&gt;
    ///   &lt;project duration="4000" width="160" height="120" indexType="OL" realCursor="1"
    ///            cursorYellowBG="0" cursorClickRedBorder="0" photo="photo.gif" template="default"
    ///            audioBitrate="128" soundFile="" soundVolume="100" soundBitrate="128" soundRepeat="1"&gt;
    ///     &lt;indexes&gt;&lt;index title="..." pos="0" posEnd="4000" recDate="..." url="" /&gt;&lt;/indexes&gt;
    ///     &lt;files&gt;&lt;file fs="Fs001.mp4" srcPos="0" srcPosEnd="4000" ... /&gt;&lt;/files&gt;
    ///     &lt;zooms&gt;&lt;zoom time="1000" startZoomDuration="500" x="0" y="0" width="80" height="60" /&gt;&lt;/zooms&gt;
    ///     (note, quiz, subtitle, themes, themescfg, CNoteObjectDefault: written by the editors
    ///      through XmlDoc and kept as they are)
    ///   &lt;/project&gt;
    /// &lt;/powercam&gt;
    /// </code>
    /// All times are ms on the project timeline. A project marked free carries free="1".
    /// </summary>
    public class ProjectFsp
    {
        internal const string ROOT_NAME = "powercam";
        internal const string DEFAULT_TEMPLATE = "default";
        private const int DEFAULT_AUDIO_BITRATE = 128;

        public XmlDocument XmlDoc;
        public List<FspIndex> IndexList = new List<FspIndex>();
        public List<ProjectFileInfo> FileList = new List<ProjectFileInfo>();
        public List<ZoomPosInfo> ZoomList = new List<ZoomPosInfo>();
        public int Duration;
        /// <summary>"OL": numbered index list, "UL": plain list.</summary>
        public string IndexType = "OL";
        /// <summary>"1": the recorded cursor is drawn, "0": the default cursor.</summary>
        public string RealCursor = "1";
        public string CursorYellowBG = "0";
        public string CursorClickRedBorder = "0";
        /// <summary>The background music file in the project folder ("" for none) and how it plays.</summary>
        public string SoundFile = "";
        public string SoundVolume = "100";
        public string SoundBitrate = "128";
        public string SoundRepeat = "1";
        /// <summary>The project's picture, a file in the project folder.</summary>
        public string PhotoFile = "";
        /// <summary>The web template, a folder under Global.AppPath/template.</summary>
        public string Template = DEFAULT_TEMPLATE;

        private string m_strFile = "";
        private string m_strProjectPath = ROOT_NAME + "/project";
        private int m_nWidth;
        private int m_nHeight;
        private int m_nAudioBitrate = DEFAULT_AUDIO_BITRATE;
        private bool m_bFreeTag;

        /// <summary>
        /// Reads strFile. strNodePath is the path of the project element under the root
        /// ("project/"). A missing file gives an empty project when bCreate is set (Save then
        /// writes it), and false otherwise; so does a file that is not such XML.
        /// </summary>
        public bool Load(string strFile, bool bCreate, string strNodePath)
        {
            string strNode = (strNodePath ?? "").Trim('/');
            string strProjectPath = strNode.Length > 0 ? ROOT_NAME + "/" + strNode : ROOT_NAME;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (!File.Exists(strFile))
            {
                if (!bCreate)
                {
                    return false;
                }
                XmlElement root = doc.CreateElement(ROOT_NAME);
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
                doc.AppendChild(root);
                XmlNode parent = root;
                foreach (string strName in strNode.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    parent = parent.AppendChild(doc.CreateElement(strName));
                }
            }
            else
            {
                try
                {
                    doc.Load(strFile);
                }
                catch (XmlException)
                {
                    return false;
                }
                catch (IOException)
                {
                    return false;
                }
            }
            XmlElement project = doc.SelectSingleNode(strProjectPath) as XmlElement;
            if (project == null)
            {
                return false;
            }

            List<FspIndex> listIndex = new List<FspIndex>();
            List<ProjectFileInfo> listFile = new List<ProjectFileInfo>();
            List<ZoomPosInfo> listZoom = new List<ZoomPosInfo>();
            try
            {
                foreach (XmlElement e in project.SelectNodes("indexes/index"))
                {
                    FspIndex index = new FspIndex();
                    index.Title = e.GetAttribute("title");
                    index.Pos = GetInt(e, "pos", -1);
                    index.PosEnd = e.GetAttribute("posEnd");
                    index.RecDate = e.GetAttribute("recDate");
                    index.Url = e.GetAttribute("url");
                    listIndex.Add(index);
                }
                foreach (XmlElement e in project.SelectNodes("files/file"))
                {
                    ProjectFileInfo info = new ProjectFileInfo();
                    info.strFsPath = e.GetAttribute("fs");
                    info.strVideoPath = e.GetAttribute("video");
                    info.strCursorPath = e.GetAttribute("cursor");
                    info.nSrcPos = GetInt(e, "srcPos", 0);
                    info.nSrcPosEnd = GetInt(e, "srcPosEnd", 0);
                    info.nMediaSrcPos = GetInt(e, "mediaSrcPos", 0);
                    info.nMediaSrcPosEnd = GetInt(e, "mediaSrcPosEnd", 0);
                    info.nVideoSrcPos = GetInt(e, "videoSrcPos", 0);
                    info.nVideoSrcPosEnd = GetInt(e, "videoSrcPosEnd", 0);
                    info.nFsWidth = GetInt(e, "fsWidth", 0);
                    info.nFsHeight = GetInt(e, "fsHeight", 0);
                    info.nVideoWidth = GetInt(e, "videoWidth", 0);
                    info.nVideoHeight = GetInt(e, "videoHeight", 0);
                    listFile.Add(info);
                }
                foreach (XmlElement e in project.SelectNodes("zooms/zoom"))
                {
                    ZoomPosInfo zoom = new ZoomPosInfo();
                    zoom.nTime = GetInt(e, "time", 0);
                    zoom.nStartZoomDuration = GetInt(e, "startZoomDuration", 0);
                    zoom.rcZoomPos = new Rectangle(GetInt(e, "x", 0), GetInt(e, "y", 0), GetInt(e, "width", 0), GetInt(e, "height", 0));
                    listZoom.Add(zoom);
                }
                Duration = GetInt(project, "duration", 0);
                m_nWidth = GetInt(project, "width", 0);
                m_nHeight = GetInt(project, "height", 0);
                m_nAudioBitrate = GetInt(project, "audioBitrate", DEFAULT_AUDIO_BITRATE);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }

            IndexType = GetString(project, "indexType", "OL");
            RealCursor = GetString(project, "realCursor", "1");
            CursorYellowBG = GetString(project, "cursorYellowBG", "0");
            CursorClickRedBorder = GetString(project, "cursorClickRedBorder", "0");
            PhotoFile = GetString(project, "photo", "");
            Template = GetString(project, "template", DEFAULT_TEMPLATE);
            SoundFile = GetString(project, "soundFile", "");
            SoundVolume = GetString(project, "soundVolume", "100");
            SoundBitrate = GetString(project, "soundBitrate", "128");
            SoundRepeat = GetString(project, "soundRepeat", "1");
            m_bFreeTag = project.GetAttribute("free") == "1";

            // An index written without its end (as Export does) lasts until the next index with
            // media, the last one until the end of the project. A row without media keeps its
            // position as its end.
            for (int i = 0; i < listIndex.Count; i++)
            {
                FspIndex index = listIndex[i];
                if (index.PosEnd.Length > 0)
                {
                    continue;
                }
                if (index.Pos < 0)
                {
                    index.PosEnd = index.Pos.ToString();
                    continue;
                }
                int nEnd = Duration;
                for (int j = i + 1; j < listIndex.Count; j++)
                {
                    if (listIndex[j].Pos >= 0)
                    {
                        nEnd = listIndex[j].Pos;
                        break;
                    }
                }
                index.PosEnd = nEnd.ToString();
            }

            XmlDoc = doc;
            m_strFile = strFile;
            m_strProjectPath = strProjectPath;
            IndexList = listIndex;
            FileList = listFile;
            ZoomList = listZoom;
            if (m_nWidth == 0 || m_nHeight == 0)
            {
                UpdateMaxScreenSize();
            }
            return true;
        }

        /// <summary>
        /// Writes the project to the file it was loaded from.
        /// </summary>
        public void Save()
        {
            Save("");
        }

        /// <summary>
        /// Writes the project to strFile, or to the file it was loaded from when strFile is "".
        /// False when it cannot be written.
        /// </summary>
        public bool Save(string strFile)
        {
            string strPath = string.IsNullOrEmpty(strFile) ? m_strFile : strFile;
            if (string.IsNullOrEmpty(strPath))
            {
                return false;
            }
            XmlElement project = GetProjectElement();
            project.SetAttribute("duration", Duration.ToString());
            project.SetAttribute("width", m_nWidth.ToString());
            project.SetAttribute("height", m_nHeight.ToString());
            project.SetAttribute("indexType", IndexType ?? "");
            project.SetAttribute("realCursor", RealCursor ?? "");
            project.SetAttribute("cursorYellowBG", CursorYellowBG ?? "");
            project.SetAttribute("cursorClickRedBorder", CursorClickRedBorder ?? "");
            project.SetAttribute("photo", PhotoFile ?? "");
            project.SetAttribute("template", Template ?? "");
            project.SetAttribute("audioBitrate", m_nAudioBitrate.ToString());
            project.SetAttribute("soundFile", SoundFile ?? "");
            project.SetAttribute("soundVolume", SoundVolume ?? "");
            project.SetAttribute("soundBitrate", SoundBitrate ?? "");
            project.SetAttribute("soundRepeat", SoundRepeat ?? "");
            if (m_bFreeTag)
            {
                project.SetAttribute("free", "1");
            }
            else
            {
                project.RemoveAttribute("free");
            }

            XmlElement indexes = ReplaceElement(project, "indexes");
            foreach (FspIndex index in IndexList)
            {
                XmlElement e = XmlDoc.CreateElement("index");
                e.SetAttribute("title", index.Title ?? "");
                e.SetAttribute("pos", index.Pos.ToString());
                e.SetAttribute("posEnd", index.PosEnd ?? "");
                e.SetAttribute("recDate", index.RecDate ?? "");
                e.SetAttribute("url", index.Url ?? "");
                indexes.AppendChild(e);
            }
            XmlElement files = ReplaceElement(project, "files");
            foreach (ProjectFileInfo info in FileList)
            {
                XmlElement e = XmlDoc.CreateElement("file");
                e.SetAttribute("fs", info.strFsPath ?? "");
                e.SetAttribute("video", info.strVideoPath ?? "");
                e.SetAttribute("cursor", info.strCursorPath ?? "");
                e.SetAttribute("srcPos", info.nSrcPos.ToString());
                e.SetAttribute("srcPosEnd", info.nSrcPosEnd.ToString());
                e.SetAttribute("mediaSrcPos", info.nMediaSrcPos.ToString());
                e.SetAttribute("mediaSrcPosEnd", info.nMediaSrcPosEnd.ToString());
                e.SetAttribute("videoSrcPos", info.nVideoSrcPos.ToString());
                e.SetAttribute("videoSrcPosEnd", info.nVideoSrcPosEnd.ToString());
                e.SetAttribute("fsWidth", info.nFsWidth.ToString());
                e.SetAttribute("fsHeight", info.nFsHeight.ToString());
                e.SetAttribute("videoWidth", info.nVideoWidth.ToString());
                e.SetAttribute("videoHeight", info.nVideoHeight.ToString());
                files.AppendChild(e);
            }
            XmlElement zooms = ReplaceElement(project, "zooms");
            foreach (ZoomPosInfo zoom in ZoomList)
            {
                XmlElement e = XmlDoc.CreateElement("zoom");
                e.SetAttribute("time", zoom.nTime.ToString());
                e.SetAttribute("startZoomDuration", zoom.nStartZoomDuration.ToString());
                e.SetAttribute("x", zoom.rcZoomPos.X.ToString());
                e.SetAttribute("y", zoom.rcZoomPos.Y.ToString());
                e.SetAttribute("width", zoom.rcZoomPos.Width.ToString());
                e.SetAttribute("height", zoom.rcZoomPos.Height.ToString());
                zooms.AppendChild(e);
            }

            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = new UTF8Encoding(false);
                using (XmlWriter writer = XmlWriter.Create(strPath, settings))
                {
                    XmlDoc.Save(writer);
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds an index: at nIndex when bInsertAt is set, at the end otherwise. strPos and
        /// strPosEnd are ms; without strPosEnd the end is strPos + strLen when strLen is a number,
        /// else it is left for Load to fill in.
        /// </summary>
        public void AddIndex(string strTitle, string strPos, string strRecDate, string strUrl, string strLen, string strPosEnd, bool bInsertAt, int nIndex)
        {
            FspIndex index = new FspIndex();
            index.Title = strTitle ?? "";
            int nPos;
            index.Pos = int.TryParse(strPos, out nPos) ? nPos : -1;
            index.RecDate = strRecDate ?? "";
            index.Url = strUrl ?? "";
            index.PosEnd = strPosEnd ?? "";
            int nLen;
            if (index.PosEnd.Length == 0 && index.Pos >= 0 && int.TryParse(strLen, out nLen))
            {
                index.PosEnd = (index.Pos + nLen).ToString();
            }
            if (bInsertAt && nIndex >= 0 && nIndex <= IndexList.Count)
            {
                IndexList.Insert(nIndex, index);
            }
            else
            {
                IndexList.Add(index);
            }
        }

        /// <summary>
        /// Removes the index at nIndex; -99 removes them all.
        /// </summary>
        public void RemoveIndex(int nIndex)
        {
            if (nIndex == -99)
            {
                IndexList.Clear();
            }
            else if (nIndex >= 0 && nIndex < IndexList.Count)
            {
                IndexList.RemoveAt(nIndex);
            }
        }

        /// <summary>
        /// Appends a media piece of nLen ms at the end of the timeline, which grows by nLen. The
        /// paths may be full paths; the project keeps their file names.
        /// </summary>
        public void AddFile(string strFsPath, int nFsWidth, int nFsHeight, int nLen, string strCursorPath, int nVideoWidth, int nVideoHeight, string strVideoPath)
        {
            ProjectFileInfo info = new ProjectFileInfo();
            info.strFsPath = FileNameOf(strFsPath);
            info.strCursorPath = FileNameOf(strCursorPath);
            info.strVideoPath = FileNameOf(strVideoPath);
            info.nFsWidth = nFsWidth;
            info.nFsHeight = nFsHeight;
            info.nVideoWidth = nVideoWidth;
            info.nVideoHeight = nVideoHeight;
            info.nSrcPos = Duration;
            info.nSrcPosEnd = Duration + nLen;
            FileList.Add(info);
            Duration += nLen;
        }

        /// <summary>
        /// Keeps only the parts of the timeline that the segments name, in their order and packed
        /// end to end from 0 (each segment's length is srcPosEnd - srcPos): the file list is cut
        /// and moved to match, and Duration becomes the sum of the lengths. A file that keeps only
        /// part of its range gets the offset of that part inside its media in nMediaSrcPos and
        /// nVideoSrcPos and -1 in nMediaSrcPosEnd/nVideoSrcPosEnd, the mark of a piece the next
        /// save cuts out of its media. Indexes and zooms are left to the caller.
        /// </summary>
        public void AdjustPosForSplit(List<FS_FrameSegment> listSegment)
        {
            List<ProjectFileInfo> listNew = new List<ProjectFileInfo>();
            int nPos = 0;
            foreach (FS_FrameSegment seg in listSegment)
            {
                int nSegSrcPos = (int)seg.srcPos;
                int nSegSrcPosEnd = (int)seg.srcPosEnd;
                if (nSegSrcPosEnd <= nSegSrcPos)
                {
                    continue;
                }
                foreach (ProjectFileInfo info in FileList)
                {
                    int nBegin = Math.Max(info.nSrcPos, nSegSrcPos);
                    int nEnd = Math.Min(info.nSrcPosEnd, nSegSrcPosEnd);
                    if (nBegin >= nEnd)
                    {
                        continue;
                    }
                    ProjectFileInfo part = new ProjectFileInfo(info);
                    part.nSrcPos = nBegin - nSegSrcPos + nPos;
                    part.nSrcPosEnd = nEnd - nSegSrcPos + nPos;
                    if (nBegin != info.nSrcPos || nEnd != info.nSrcPosEnd)
                    {
                        part.nMediaSrcPos = info.nMediaSrcPos + (nBegin - info.nSrcPos);
                        part.nMediaSrcPosEnd = -1;
                        if (info.strVideoPath.Length > 0)
                        {
                            part.nVideoSrcPos = info.nVideoSrcPos + (nBegin - info.nSrcPos);
                            part.nVideoSrcPosEnd = -1;
                        }
                    }
                    listNew.Add(part);
                }
                nPos += nSegSrcPosEnd - nSegSrcPos;
            }
            listNew.Sort(delegate(ProjectFileInfo x, ProjectFileInfo y) { return x.nSrcPos.CompareTo(y.nSrcPos); });
            FileList = listNew;
            Duration = nPos;
        }

        /// <summary>
        /// The first file start after nSrcPos where the frame size differs from the file that
        /// plays nSrcPos, or Duration when the size does not change again.
        /// </summary>
        public int FindNextResChangeIndexPos(int nSrcPos)
        {
            int nFile = FindFile(nSrcPos, false);
            if (nFile < 0)
            {
                if (FileList.Count == 0 || nSrcPos >= FileList[FileList.Count - 1].nSrcPosEnd)
                {
                    return Duration;
                }
                nFile = 0;
            }
            ProjectFileInfo info = FileList[nFile];
            for (int i = nFile + 1; i < FileList.Count; i++)
            {
                ProjectFileInfo next = FileList[i];
                if (next.nSrcPos > nSrcPos && (next.nFsWidth != info.nFsWidth || next.nFsHeight != info.nFsHeight))
                {
                    return next.nSrcPos;
                }
            }
            return Math.Max(Duration, nSrcPos + 1);
        }

        public bool fsVideoExists()
        {
            foreach (ProjectFileInfo info in FileList)
            {
                if (!string.IsNullOrEmpty(info.strVideoPath))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The audio bitrate (kbps) that re-encoded project audio gets.
        /// </summary>
        public int GetAudioBitrate()
        {
            return m_nAudioBitrate > 0 ? m_nAudioBitrate : DEFAULT_AUDIO_BITRATE;
        }

        /// <summary>
        /// Sets the audio bitrate (kbps) of the project's media, as a new project finds it.
        /// </summary>
        internal void SetAudioBitrate(int nKbps)
        {
            m_nAudioBitrate = nKbps;
        }

        /// <summary>
        /// The project's screen size (the note canvas): the largest frame of its files, as
        /// UpdateMaxScreenSize last set it.
        /// </summary>
        public void GetFileHeaderDim(ref int nWidth, ref int nHeight)
        {
            nWidth = m_nWidth;
            nHeight = m_nHeight;
        }

        /// <summary>
        /// The frame size of the file that plays nSrcPos (the last file from its end on), or the
        /// project's screen size when there is no file there.
        /// </summary>
        public void GetKeyframeDim(int nSrcPos, ref int nWidth, ref int nHeight)
        {
            int nFile = FindFile(nSrcPos, false);
            if (nFile < 0 && FileList.Count > 0 && nSrcPos >= FileList[FileList.Count - 1].nSrcPosEnd)
            {
                nFile = FileList.Count - 1;
            }
            if (nFile < 0)
            {
                GetFileHeaderDim(ref nWidth, ref nHeight);
                return;
            }
            nWidth = FileList[nFile].nFsWidth;
            nHeight = FileList[nFile].nFsHeight;
        }

        /// <summary>
        /// Where the timeline position nSrcPos lies inside the media of the file that plays it:
        /// with bEnd the file that ends at or after nSrcPos (a range end), otherwise the one that
        /// starts at or before it. -1 when no file plays there.
        /// </summary>
        public int GetMediaSrcPos(int nSrcPos, bool bEnd)
        {
            int nFile = FindFile(nSrcPos, bEnd);
            if (nFile < 0)
            {
                return -1;
            }
            ProjectFileInfo info = FileList[nFile];
            return info.nMediaSrcPos + nSrcPos - info.nSrcPos;
        }

        public bool GetFreeTag()
        {
            return m_bFreeTag;
        }

        /// <summary>
        /// Marks the project free; Save writes the mark.
        /// </summary>
        public void SetFreeTag()
        {
            m_bFreeTag = true;
        }

        /// <summary>
        /// Sets the project's screen size to the largest frame width and height of its files.
        /// </summary>
        public void UpdateMaxScreenSize()
        {
            if (FileList.Count == 0)
            {
                return;
            }
            int nWidth = 0;
            int nHeight = 0;
            foreach (ProjectFileInfo info in FileList)
            {
                nWidth = Math.Max(nWidth, info.nFsWidth);
                nHeight = Math.Max(nHeight, info.nFsHeight);
            }
            m_nWidth = nWidth;
            m_nHeight = nHeight;
        }

        private int FindFile(int nSrcPos, bool bEnd)
        {
            for (int i = 0; i < FileList.Count; i++)
            {
                ProjectFileInfo info = FileList[i];
                if (bEnd ? (info.nSrcPos < nSrcPos && nSrcPos <= info.nSrcPosEnd)
                         : (info.nSrcPos <= nSrcPos && nSrcPos < info.nSrcPosEnd))
                {
                    return i;
                }
            }
            return -1;
        }

        private XmlElement GetProjectElement()
        {
            if (XmlDoc == null)
            {
                XmlDoc = new XmlDocument();
                XmlDoc.AppendChild(XmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            }
            XmlElement project = XmlDoc.SelectSingleNode(m_strProjectPath) as XmlElement;
            if (project != null)
            {
                return project;
            }
            XmlNode parent = XmlDoc;
            foreach (string strName in m_strProjectPath.Split('/'))
            {
                XmlNode child = parent.SelectSingleNode(strName);
                parent = child ?? parent.AppendChild(XmlDoc.CreateElement(strName));
            }
            return (XmlElement)parent;
        }

        private XmlElement ReplaceElement(XmlElement parent, string strName)
        {
            XmlElement old = parent[strName];
            XmlElement e = XmlDoc.CreateElement(strName);
            if (old != null)
            {
                parent.ReplaceChild(e, old);
            }
            else
            {
                parent.AppendChild(e);
            }
            return e;
        }

        private static string FileNameOf(string strPath)
        {
            return string.IsNullOrEmpty(strPath) ? "" : Path.GetFileName(strPath);
        }

        private static int GetInt(XmlElement e, string strName, int nDefault)
        {
            string strValue = e.GetAttribute(strName);
            if (strValue.Length == 0)
            {
                return nDefault;
            }
            return int.Parse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        private static string GetString(XmlElement e, string strName, string strDefault)
        {
            return e.HasAttribute(strName) ? e.GetAttribute(strName) : strDefault;
        }
    }
}
