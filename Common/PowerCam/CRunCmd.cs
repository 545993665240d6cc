using System;
using System.Diagnostics;
using System.Text;

namespace PowerCam
{
    /// <summary>
    /// Runs a command-line program (ffmpeg, ffprobe) to its end without a window, keeping what it
    /// printed for the derived class to read.
    /// </summary>
    public class CRunCmd
    {
        /// <summary>
        /// The standard output of the last RunCmd that asked for it, lines ending in
        /// Environment.NewLine; "" otherwise.
        /// </summary>
        public string g_strCmdOutput = "";

        /// <summary>
        /// The standard error of the last RunCmd that asked for it; "" otherwise.
        /// </summary>
        public string g_strCmdError = "";

        /// <summary>
        /// Runs strExe with strArgs and waits for it. bGetStandardOutput keeps its standard output
        /// in g_strCmdOutput, bGetStandardError its standard error in g_strCmdError; what is not
        /// kept is read and dropped, so the program never blocks on a full pipe. A program that
        /// cannot be started leaves both empty.
        /// </summary>
        public void RunCmd(string strExe, string strArgs, bool bGetStandardOutput, bool bGetStandardError)
        {
            g_strCmdOutput = "";
            g_strCmdError = "";

            StringBuilder sbOutput = new StringBuilder();
            StringBuilder sbError = new StringBuilder();

            ProcessStartInfo info = new ProcessStartInfo(strExe, strArgs);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;

            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo = info;
                    process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
                    {
                        if (e.Data != null && bGetStandardOutput)
                            lock (sbOutput) sbOutput.Append(e.Data).Append(Environment.NewLine);
                    };
                    process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e)
                    {
                        if (e.Data != null && bGetStandardError)
                            lock (sbError) sbError.Append(e.Data).Append(Environment.NewLine);
                    };
                    process.Start();
                    // ffmpeg would otherwise wait for keys on its input.
                    process.StandardInput.Close();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    // Without a timeout this also waits until both streams are read to their end.
                    process.WaitForExit();
                }
            }
            catch (Exception)
            {
                return;
            }

            lock (sbOutput) g_strCmdOutput = sbOutput.ToString();
            lock (sbError) g_strCmdError = sbError.ToString();
        }
    }
}
