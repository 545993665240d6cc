using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class Global
    {
        public static string AppPath;
        public static string Caller;
        public static bool CheckDriveType_DalvadexSpecialForMacVer(string p0) { throw new NotImplementedException(); }
        public static bool CheckFreeSpace(string p0, long p1, bool p2) { throw new NotImplementedException(); }
        public static bool CheckMediaSize(string p0, long p1) { throw new NotImplementedException(); }
        public static void ClearFolder() { throw new NotImplementedException(); }
        public static void CopyTemplate(bool p0) { throw new NotImplementedException(); }
        public static bool FileInZipFile(string p0, string p1) { throw new NotImplementedException(); }
        public static long FreeSpace(string p0) { throw new NotImplementedException(); }
        public static void FsCopyFolder(string p0, string p1, bool p2) { throw new NotImplementedException(); }
        public static void FsCreateFolder(string p0, bool p1) { throw new NotImplementedException(); }
        public static void FsDeleteFile(string p0) { throw new NotImplementedException(); }
        public static void FsDeleteFolder(string p0) { throw new NotImplementedException(); }
        public static void FsMoveFile(string p0, string p1, bool p2) { throw new NotImplementedException(); }
        public static PowerCam.ProjectFsp Fsp;
        public static string GenerateFileName(string p0, string p1, string p2) { throw new NotImplementedException(); }
        public static int GetAudioNoiseSuppressionLevel() { throw new NotImplementedException(); }
        public static void GetUsedFileName(List<PowerCam.ProjectFileInfo> p0, List<string> p1) { throw new NotImplementedException(); }
        public static int GetWinVersion() { throw new NotImplementedException(); }
        public static bool IsCtrlKeyDown() { throw new NotImplementedException(); }
        public static bool IsFocusOn(IntPtr p0) { throw new NotImplementedException(); }
        public static bool IsOnOneDriveOrNetWork(string p0) { throw new NotImplementedException(); }
        public static bool IsShiftKeyDown() { throw new NotImplementedException(); }
        public static bool IsZipFile(string p0) { throw new NotImplementedException(); }
        public static void MergeAudioIntoVideo(string p0, string p1, string p2) { throw new NotImplementedException(); }
        public static string MsgTitle;
        public static int NextFsPos(int p0, List<PowerCam.FspIndex> p1) { throw new NotImplementedException(); }
        public static void PowerCamInit() { throw new NotImplementedException(); }
        public static int PrevFsPosEnd(int p0, List<PowerCam.FspIndex> p1) { throw new NotImplementedException(); }
        public static string ProjectFolder;
        public static void RemoveUnUsedFile(string p0, List<string> p1, string p2) { throw new NotImplementedException(); }
        public static int ScaleX_ByDpi(int p0) { throw new NotImplementedException(); }
        public static int ScaleY_ByDpi(int p0) { throw new NotImplementedException(); }
        public static int SetDeviceFromReg(bool p0) { throw new NotImplementedException(); }
        public static void ShExecAndWait(string p0, string p1, bool p2) { throw new NotImplementedException(); }
        public static string SingleProjectFile;
        public static int TopicSN;
        public static void UnZipFileTo(string p0, string p1) { throw new NotImplementedException(); }
        public static bool VerifyFileList(List<PowerCam.ProjectFileInfo> p0, bool p1) { throw new NotImplementedException(); }
        public static bool ZipFolderTo(string p0, string p1, bool p2) { throw new NotImplementedException(); }
    }
}
