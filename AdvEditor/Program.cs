using System;
using System.IO;
using System.Windows.Forms;
using PowerCam;

namespace AdvEditor
{
    static class Program
    {
        /// <summary>
        /// AdvEditor.exe &lt;project file&gt;: opens the packed project the way the editor does and
        /// shows its timeline.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Global.Caller = "fsadveditor";
            Global.ProjectFolder = "";
            Global.PowerCamInit();

            if (args.Length == 0 || !File.Exists(args[0]))
                return;
            if (Global.IsOnOneDriveOrNetWork(args[0]) || !Project.OpenProject(args[0]))
                return;
            if (!Global.CheckDriveType_DalvadexSpecialForMacVer(Global.SingleProjectFile))
                return;

            Application.Run(new frmAdvEditor());
        }
    }
}
