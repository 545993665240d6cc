// Stand-in helper (outside code): the media of a project as the maker's media engine and player
// (stand-ins PowerCam.FsApi and AxPLAYERLib_x64.AxocxPlayer) see it: which media file holds
// which stretch of the project's source timeline. It comes from project.fsp's file list
// (PowerCam.ProjectFsp); when that list cannot be read, from the Fs###.mp4 names that project.fsp
// mentions (else those in its folder), one after the other in that order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace PowerCam
{
    internal class ProjectMedia
    {
        /// <summary>
        /// One media file: source positions [nSrcPos, nSrcPosEnd) are its times from nMediaPos on;
        /// the teacher video, if any, from nVideoPos on.
        /// </summary>
        public class Piece
        {
            public string strFsPath;
            public int nSrcPos;
            public int nSrcPosEnd;
            public int nMediaPos;
            public int nWidth;
            public int nHeight;
            public string strVideoPath;
            public int nVideoPos;
            public int nVideoWidth;
            public int nVideoHeight;
        }

        public List<Piece> m_listPiece = new List<Piece>();
        public int m_nDuration;

        public static ProjectMedia Open(string strFspPath)
        {
            ProjectMedia media = new ProjectMedia();
            if (string.IsNullOrEmpty(strFspPath))
                return media;
            string strFolder = Path.GetDirectoryName(strFspPath);
            if (!media.ReadFileList(strFspPath, strFolder))
            {
                media.m_listPiece.Clear();
                media.ReadFsNames(strFspPath, strFolder);
            }
            foreach (Piece piece in media.m_listPiece)
            {
                if (piece.nWidth <= 0 || piece.nHeight <= 0)
                    FfTool.GetVideoSize(piece.strFsPath, out piece.nWidth, out piece.nHeight);
                if (piece.strVideoPath != null && (piece.nVideoWidth <= 0 || piece.nVideoHeight <= 0))
                    FfTool.GetVideoSize(piece.strVideoPath, out piece.nVideoWidth, out piece.nVideoHeight);
            }
            if (media.m_nDuration <= 0 && media.m_listPiece.Count > 0)
                media.m_nDuration = media.m_listPiece[media.m_listPiece.Count - 1].nSrcPosEnd;
            return media;
        }

        private bool ReadFileList(string strFspPath, string strFolder)
        {
            try
            {
                ProjectFsp fsp = new ProjectFsp();
                if (!fsp.Load(strFspPath, false, "project/") || fsp.FileList == null || fsp.FileList.Count == 0)
                    return false;
                foreach (ProjectFileInfo info in fsp.FileList)
                {
                    Piece piece = new Piece();
                    piece.strFsPath = Path.Combine(strFolder, info.strFsPath);
                    piece.nSrcPos = info.nSrcPos;
                    piece.nSrcPosEnd = info.nSrcPosEnd;
                    piece.nMediaPos = info.nMediaSrcPos;
                    piece.nWidth = info.nFsWidth;
                    piece.nHeight = info.nFsHeight;
                    if (!string.IsNullOrEmpty(info.strVideoPath))
                    {
                        piece.strVideoPath = Path.Combine(strFolder, info.strVideoPath);
                        piece.nVideoPos = info.nVideoSrcPos;
                        piece.nVideoWidth = info.nVideoWidth;
                        piece.nVideoHeight = info.nVideoHeight;
                    }
                    m_listPiece.Add(piece);
                }
                m_nDuration = fsp.Duration;
                return true;
            }
            catch (Exception)
            {
                // A project.fsp that ProjectFsp cannot read is read by its Fs###.mp4 names.
                return false;
            }
        }

        private void ReadFsNames(string strFspPath, string strFolder)
        {
            List<string> listName = new List<string>();
            if (File.Exists(strFspPath))
            {
                foreach (Match m in Regex.Matches(File.ReadAllText(strFspPath), @"Fs\d+\.mp4"))
                {
                    if (!listName.Contains(m.Value) && File.Exists(Path.Combine(strFolder, m.Value)))
                        listName.Add(m.Value);
                }
            }
            if (listName.Count == 0 && Directory.Exists(strFolder))
            {
                foreach (string strFile in Directory.GetFiles(strFolder, "Fs*.mp4"))
                    listName.Add(Path.GetFileName(strFile));
                listName.Sort(StringComparer.Ordinal);
            }
            int nPos = 0;
            foreach (string strName in listName)
            {
                Piece piece = new Piece();
                piece.strFsPath = Path.Combine(strFolder, strName);
                piece.nSrcPos = nPos;
                piece.nSrcPosEnd = nPos + FfTool.GetDurationMs(piece.strFsPath);
                nPos = piece.nSrcPosEnd;
                m_listPiece.Add(piece);
            }
            m_nDuration = nPos;
        }

        /// <summary>
        /// The piece holding source position nSrcPos; before the first or after the last piece,
        /// that piece; null when there is no media.
        /// </summary>
        public Piece Find(int nSrcPos)
        {
            if (m_listPiece.Count == 0)
                return null;
            foreach (Piece piece in m_listPiece)
            {
                if (nSrcPos < piece.nSrcPosEnd)
                    return piece;
            }
            return m_listPiece[m_listPiece.Count - 1];
        }

        /// <summary>
        /// The time in the piece's media file of source position nSrcPos.
        /// </summary>
        public static int MediaTime(Piece piece, int nSrcPos)
        {
            int nOffset = Math.Max(0, Math.Min(nSrcPos, piece.nSrcPosEnd) - piece.nSrcPos);
            return piece.nMediaPos + nOffset;
        }

        /// <summary>
        /// The largest frame size of the project's media (its canvas), 0 x 0 without media.
        /// </summary>
        public void GetCanvasSize(out int nWidth, out int nHeight)
        {
            nWidth = 0;
            nHeight = 0;
            foreach (Piece piece in m_listPiece)
            {
                nWidth = Math.Max(nWidth, piece.nWidth);
                nHeight = Math.Max(nHeight, piece.nHeight);
            }
        }
    }
}
