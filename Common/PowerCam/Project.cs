using System;
using System.IO;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Opens a packed project: a zip of the project folder passed through FsApi.EncryptFsFile.
    /// </summary>
    public class Project
    {
        internal const string FSP_FILE = "project.fsp";
        internal const string FSP_NODE = "project/";

        /// <summary>
        /// Unpacks strPackedFile into a new folder under the temp folder and makes it the open
        /// project (Global.ProjectFolder, SingleProjectFile, Fsp). False, after telling the user,
        /// when the file is no project; the packed file is left as it was.
        /// </summary>
        public static bool OpenProject(string strPackedFile)
        {
            if (!File.Exists(strPackedFile))
            {
                return false;
            }
            string strFile = Path.GetFullPath(strPackedFile);
            string strFolder;
            do
            {
                strFolder = Path.Combine(Path.GetTempPath(), "_fsprj_" + Path.GetRandomFileName());
            }
            while (Directory.Exists(strFolder));

            bool bUnpacked = false;
            FsApi.DecryptFsFile(strFile);
            try
            {
                if (Global.IsZipFile(strFile))
                {
                    Global.UnZipFileTo(strFile, strFolder);
                    bUnpacked = true;
                }
            }
            catch (InvalidDataException)
            {
            }
            finally
            {
                FsApi.EncryptFsFile(strFile);
            }

            ProjectFsp fsp = new ProjectFsp();
            if (!bUnpacked || !fsp.Load(Path.Combine(strFolder, FSP_FILE), false, FSP_NODE))
            {
                Global.FsDeleteFolder(strFolder);
                MessageBox.Show(Lang.GetResource("Project", "msgNotProjectFile", "The file is not a project file.")
                    + Environment.NewLine + strFile, Global.MsgTitle);
                return false;
            }
            Global.ProjectFolder = strFolder;
            Global.SingleProjectFile = strFile;
            Global.Fsp = fsp;
            return true;
        }
    }
}
