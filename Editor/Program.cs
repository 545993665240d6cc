/*
 * Starts the editor by initializing global state, then getting a project either from a new-project
 * dialog or from a file path in the first argument, and quits without a message if any check
 * fails. Simulation options are parsed last and stored in static editor form fields before the
 * main form runs.
 */
using System;
using System.Windows.Forms;
using PowerCam;
using NoteEditEngine;
using System.IO;

namespace Editor
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Global.Caller = "fseditor";
            // Cleared first so that an empty value after the dialog closes means no project was
            // chosen.
            Global.ProjectFolder = "";
            Global.PowerCamInit();

            if (false == HasProjectFilePath(args))
            {
                frmNewProject f = new frmNewProject();
                f.ShowDialog();
                if ("" == Global.ProjectFolder)
                    return;
            }
            else
            {
                if (true == Global.IsOnOneDriveOrNetWork(args[0]))
					return;
			   
                if (false == Project.OpenProject(args[0]))
                    return;
            }

            if (false == Global.CheckDriveType_DalvadexSpecialForMacVer(Global.SingleProjectFile))
                return;            

            //Simulation Mode
            bool isSimulation = ParseSimulationParameter(args);

            Application.Run(new frmEditor(isSimulation));
        }

        private static bool HasProjectFilePath(string[] args)
        {
            // Only args[0] counts as a project path, so a leading flag or a missing file shows the
            // new-project dialog instead.
            return args.Length > 0 && File.Exists(args[0]);
        }

        private static bool ParseSimulationParameter(string[] args)
        {
            bool isSimulation = false;
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i] == "-simulation")
                {
                    isSimulation = true;
                }
                else if (args[i] == "-filepath" && i + 1 < args.Length)
                {
                    // -filepath and -log consume the next argument: "-log out.txt" stores the full
                    // path of out.txt and skips past it, while a trailing -log with no value is
                    // ignored.
                    frmEditor.m_strSimulationFilePathForImportFile = Path.GetFullPath(args[i + 1]);
                    ++i;
                }
                else if (args[i] == "-log" && i + 1 < args.Length)
                {
                    frmEditor.m_strSimulationLogFile = Path.GetFullPath(args[i + 1]);
                    ++i;
                }
            }

            return isSimulation;
        }
    }

}
