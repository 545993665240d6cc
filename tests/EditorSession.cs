using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PowerCam;

/// <summary>
/// A project made from a generated video, opened in frmEditor the way Program.Main joins them
/// (Project.OpenProject, then the form). Reaches the form's private handlers and fields, and
/// answers the message boxes and dialogs the form shows, keeping their texts.
/// </summary>
public sealed class EditorSession : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "ed_test_" + Path.GetRandomFileName());
    public readonly string ProjectFile;
    public Editor.frmEditor Form;
    /// <summary>Texts of the message boxes shown so far.</summary>
    public readonly List<string> Messages = new List<string>();
    /// <summary>What the next message boxes answer.</summary>
    public DialogResult Answer = DialogResult.OK;
    /// <summary>Called with each other modal dialog; it acts on it and closes it.</summary>
    public Action<Form> OnDialog;
    private readonly System.Windows.Forms.Timer m_tmrModal = new System.Windows.Forms.Timer();

    /// <summary>A project over a generated video of the given length, cut into indexes at the given times.</summary>
    public EditorSession(int nSeconds = 6, params int[] splitsMs)
    {
        Directory.CreateDirectory(Dir);
        string strVideo = MakeVideo(Path.Combine(Dir, "lesson.mp4"), nSeconds);
        ProjectFile = Path.Combine(Dir, "lesson.ecm");
        if (!frmNewProject.CreateProject(strVideo, ProjectFile))
            throw new InvalidOperationException("project not created");
        if (splitsMs.Length > 0)
        {
            ProjectFsp fsp = new ProjectFsp();
            fsp.Load(Global.ProjectFolder + "/project.fsp", false, "project/");
            FspIndex first = fsp.IndexList[0];
            fsp.RemoveIndex(-99);
            List<int> bounds = new List<int> { 0 };
            bounds.AddRange(splitsMs);
            bounds.Add(fsp.Duration);
            for (int i = 0; i + 1 < bounds.Count; i++)
                fsp.AddIndex("Part " + (i + 1), bounds[i].ToString(), first.RecDate, "", (bounds[i + 1] - bounds[i]).ToString(), bounds[i + 1].ToString(), false, -1);
            fsp.Save();
            Global.ZipFolderTo(Global.ProjectFolder, ProjectFile, true);
        }
        Global.FsDeleteFolder(Global.ProjectFolder);
        m_tmrModal.Interval = 50;
        m_tmrModal.Tick += AnswerModal;
    }

    public static string MakeVideo(string strPath, int nSeconds)
    {
        RunFFmpeg("-f lavfi -i testsrc=size=320x240:rate=25 -f lavfi -i sine=frequency=440 -t " + nSeconds
            + " -shortest -c:v libx264 -pix_fmt yuv420p -c:a aac \"" + strPath + "\"");
        return strPath;
    }

    public static string RunFFmpeg(string strArgs)
    {
        ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", "-y -loglevel error " + strArgs);
        psi.UseShellExecute = false;
        psi.RedirectStandardError = true;
        using (Process p = Process.Start(psi))
        {
            string strErr = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0)
                throw new InvalidOperationException(strErr);
            return strErr;
        }
    }

    /// <summary>Opens the project and the editor on it, and waits until the project is loaded.</summary>
    public EditorSession Open()
    {
        if (!Project.OpenProject(ProjectFile))
            throw new InvalidOperationException("project not opened");
        Form = new Editor.frmEditor(false);
        m_tmrModal.Start();
        Form.Show();
        PumpUntil(() => !Get<System.Windows.Forms.Timer>("tmrLayout").Enabled && Grid.Rows() > 0);
        Pump(300);
        return this;
    }

    public CGrid Grid { get { return Get<CGrid>("m_List"); } }
    public AxPLAYERLib_x64.AxocxPlayer Player { get { return Get<AxPLAYERLib_x64.AxocxPlayer>("fsPlayer"); } }

    /// <summary>Seeks as the timeline does and waits until the player has finished the seek.</summary>
    public void Seek(int nFsPos)
    {
        Call("fsSeekTo", nFsPos);
        WaitSeek();
    }

    public void WaitSeek()
    {
        PumpUntil(() => !Get<bool>("m_bSeeking"));
        Pump(100);
    }

    public void Pump(int nMs)
    {
        Stopwatch sw = Stopwatch.StartNew();
        do
        {
            Application.DoEvents();
            Thread.Sleep(10);
        } while (sw.ElapsedMilliseconds < nMs);
    }

    public void PumpUntil(Func<bool> done, int nTimeoutMs = 20000)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!done())
        {
            if (sw.ElapsedMilliseconds > nTimeoutMs)
                throw new TimeoutException();
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    public T Get<T>(string strField)
    {
        return (T)FindField(strField).GetValue(Form);
    }

    public void Set(string strField, object value)
    {
        FindField(strField).SetValue(Form, value);
    }

    /// <summary>Calls a method of the form by name (the overload with that many arguments).</summary>
    public object Call(string strMethod, params object[] args)
    {
        MethodInfo mi = typeof(Editor.frmEditor).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == strMethod && m.GetParameters().Length == args.Length);
        try
        {
            return mi.Invoke(Form, args);
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    /// <summary>Clicks a toolbar item, menu item or button of the form, as its user does.</summary>
    public void Click(string strControl)
    {
        object ctl = FindField(strControl).GetValue(Form);
        if (ctl is ToolStripItem)
            ((ToolStripItem)ctl).PerformClick();
        else
            ((Button)ctl).PerformClick();
        WaitSeek();
    }

    /// <summary>Selects the given rows of the index list, as a click (and Ctrl+click) does.</summary>
    public void Select(params int[] rows)
    {
        ListView lv = Get<ListView>("m_ListView");
        lv.SelectedIndices.Clear();
        foreach (int r in rows)
        {
            lv.Items[r].Selected = true;
            Pump(100);
            WaitSeek();
        }
    }

    private FieldInfo FindField(string strField)
    {
        for (Type t = typeof(Editor.frmEditor); t != null; t = t.BaseType)
        {
            FieldInfo fi = t.GetField(strField, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (fi != null)
                return fi;
        }
        throw new MissingFieldException(strField);
    }

    private void AnswerModal(object sender, EventArgs e)
    {
        AnswerModals(Form, Messages, Answer, OnDialog);
    }

    /// <summary>
    /// Answers the modal forms open over owner: a message box with answer (its text kept in
    /// messages), any other dialog through onDialog.
    /// </summary>
    public static void AnswerModals(Form owner, List<string> messages, DialogResult answer, Action<Form> onDialog)
    {
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
        {
            if (f == owner || !f.Visible || !f.Modal)
                continue;
            if (f.GetType().Name == "MessageBoxForm")
            {
                FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                messages.Add(fi != null ? (string)fi.GetValue(f) : f.Text);
                f.DialogResult = answer;
            }
            else if (onDialog != null)
            {
                onDialog(f);
            }
        }
    }

    public void Dispose()
    {
        if (Form != null && !Form.IsDisposed)
        {
            Answer = DialogResult.No;
            Form.Close();
            Pump(200);
            Form.Dispose();
        }
        m_tmrModal.Stop();
        Global.FsDeleteFolder(Global.ProjectFolder);
        Global.ProjectFolder = "";
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
