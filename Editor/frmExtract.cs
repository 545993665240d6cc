using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using PowerCam;

namespace Editor
{
	/// <summary>
	/// Extracts items from a .fs file and merges them into one file.
	/// </summary>
	public class frmExtract : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.Label lStatus;
		private System.Windows.Forms.ProgressBar ProgressBar;
		private AxFSEDITORLib.AxEditor axEditor1;
		#region Schedule
		private System.Windows.Forms.Timer timer1;
        #endregion
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExtract));
			this.lStatus = new System.Windows.Forms.Label();
			this.ProgressBar = new System.Windows.Forms.ProgressBar();
			this.axEditor1 = new AxFSEDITORLib.AxEditor();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.axEditor1)).BeginInit();
			this.SuspendLayout();
			// 
			// lStatus
			// 
			this.lStatus.Location = new System.Drawing.Point(16, 8);
			this.lStatus.Name = "lStatus";
			this.lStatus.Size = new System.Drawing.Size(313, 25);
			this.lStatus.TabIndex = 0;
			this.lStatus.Text = "label1";
			// 
			// ProgressBar
			// 
			this.ProgressBar.Location = new System.Drawing.Point(16, 32);
			this.ProgressBar.Name = "ProgressBar";
			this.ProgressBar.Size = new System.Drawing.Size(313, 23);
			this.ProgressBar.TabIndex = 1;
			// 
			// axEditor1
			// 
			this.axEditor1.Enabled = true;
			this.axEditor1.Location = new System.Drawing.Point(400, 12);
			this.axEditor1.Name = "axEditor1";
			this.axEditor1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axEditor1.OcxState")));
			this.axEditor1.Size = new System.Drawing.Size(192, 192);
			this.axEditor1.TabIndex = 2;
			this.axEditor1.OnSplitFinished += new System.EventHandler(this.axEditor1_OnSplitFinished);
			this.axEditor1.OnAppendFinish += new System.EventHandler(this.axEditor1_OnAppendFinish);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// frmExtract
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(342, 65);
			this.Controls.Add(this.axEditor1);
			this.Controls.Add(this.ProgressBar);
			this.Controls.Add(this.lStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExtract";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "EditSave";
			this.Load += new System.EventHandler(this.frmExtract_Load);
			((System.ComponentModel.ISupportInitialize)(this.axEditor1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		// Members added by User...
		#region Member
		// if bAppending=true, file-append has still been executing. (setted by the event...)
		private bool bAppending;
		// if bSpliting=true, file-spliting has still been executing. (setted by the event...)
		private bool bSpliting;

		// If bOptimizeSplitPoint = true, extract eXternalModule.fs
		// If bOptimizeSplitPoint = false, extract ExtracionEditor.fs
		private bool m_bOptimizeSplitPoint;

		// list<fspindex>.
		private System.Collections.Generic.List<FspIndex> m_listItemIndex;

		// the split-points.
		private System.Collections.Generic.List<int> m_listSplitPos;

		// which .ecmx file will be appended to one file.
		private System.Collections.Generic.List<string> m_listMergedFiles;

		// folder to store the destination file.
		private string m_strDstFolder;
		// source .fs file to be extract from.
		private string m_strFsFile;
		#endregion

		/// <summary>
		/// Form construct.
		/// </summary>
		/// <param name="bOptimizeSplitPoint">
		///		true : is the temporary .fs created to extract 'eXternalModule.fs'
		///		false : is the temporary .fs created to extract 'ExtractingEditor.fs'
		/// </param>
		public frmExtract(bool bOptimizeSplitPoint)
		{
			InitializeComponent();
			this.bAppending = false;
			this.bSpliting = false;
			m_bOptimizeSplitPoint = bOptimizeSplitPoint; 
			m_listSplitPos = new System.Collections.Generic.List<int>();
			m_listMergedFiles = new System.Collections.Generic.List<string>();
            // The setter deletes and recreates the folder, so each new dialog starts with an empty
            // one.
            StrDstFolder = System.IO.Path.GetTempPath() + "_fs1";
		}

		#region Estimate form-loading. load "timer1" for first.
		private void frmExtract_Load(object sender, System.EventArgs e)
		{
			ProgressBar.Value = 0;
			this.timer1.Enabled = true;			
			// Disable form-close button.
			IntPtr hMenu;
			hMenu = WinApi.GetSystemMenu(this.Handle, false);
			WinApi.EnableMenuItem(hMenu, 0xF060, 1);
		}
		#endregion

		#region Setting
		/// <summary>
		/// Destination folder.
		/// </summary>
		public string StrDstFolder
		{
			get { return this.m_strDstFolder; }
			set 
			{
				m_strDstFolder = value; 
				// Create a dest-folder to store extracted file(s);
				Global.FsDeleteFolder(m_strDstFolder);
                System.IO.Directory.CreateDirectory(m_strDstFolder);
				// create a temporary folder
                System.IO.Directory.CreateDirectory(m_strDstFolder + @"/tmp");
			}
		}
		/// <summary>
		/// The items. "lstIndex"
		/// </summary>
		public System.Collections.Generic.List<FspIndex> ListItemIndex
		{
			get { return this.m_listItemIndex; }
			set { this.m_listItemIndex=value; }
		}
		/// <summary>
		/// The source-fs-file we extract from.
		/// </summary>
		public string StrSrcFsPath
		{
			get { return this.m_strFsFile; }
			set { this.m_strFsFile = value; }
		}
		/// <summary>
		/// The files list to be appended to a .fs file.
		/// </summary>
		public System.Collections.Generic.List<string> ListMergedFiles
		{
			get { return this.m_listMergedFiles; }
			set { this.m_listMergedFiles=value; }
		}

		#endregion

		#region Extracting process.
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Disabling the timer first makes this tick run once. The whole split and merge then
			// runs after Load, with the dialog already shown.
			this.timer1.Enabled = false;
			// Split data from .fs.
			if (this.m_listItemIndex !=null && m_listItemIndex.Count>0)
				SplitFile();
			if (m_listMergedFiles.Count > 0)
				MergeFile();	// append all the splited files to one .fs file
			// The dialog closes itself when the work is done, whether or not anything was split or
			// merged.
			Close();
		}

		/// <summary>
		/// Split data from .fs to .ecmx
		/// Store the splited .ecmx file(s) in "StrDstFolder"
		/// </summary>
		private void SplitFile()
		{
			string strStatusCurr = PowerCam.Lang.GetResource("frmEditor", "msgSpliting", "");
			// example : 1037052,1048894 ---> Global.tmp\\1037052.ecmx
			bSpliting = true;
			// generate the file to be splited. (.txt)
			CreateSplitTxt();
			// Split all item to one .ecmx
			axEditor1.Split(m_strFsFile, m_strDstFolder + "/tmp/split.txt");
			// Get info to estimate the loadingBar's value.
			lStatus.Text = strStatusCurr;
			int nAllLengthToSplit = FsApi.GetLength(m_strFsFile);
			// The loop ends only when OnSplitFinished clears bSpliting. That event arrives through
			// the message pump, so the Application.DoEvents call below is what lets the loop
			// finish.
			while (bSpliting)
			{
				int nCurrLength = axEditor1.SplitFrameTime;
				if (nCurrLength > 0)	// first times, it'll be 0.
				{
					// The 100L makes the product a long, so a large frame time cannot overflow
					// int. Example: 518526 of 1037052 gives 50.
					ProgressBar.Value = (int)(nCurrLength * 100L / (nAllLengthToSplit));
					lStatus.Text = strStatusCurr + ProgressBar.Value.ToString() + "%";
				}
				Application.DoEvents();				
				Thread.Sleep(300);
			}
			ProgressBar.Value = 100;
			lStatus.Text = strStatusCurr + "100%";
			Application.DoEvents();				
		}
		private void CreateSplitTxt()
		{
			m_listSplitPos.Clear();
			int nTotalSizeSplited = 0;
			bool bExtracted = false;
			bool bFirst = false;
			int i = -1;
			foreach (FspIndex itm in m_listItemIndex)
			{
				i++;
				// Items with a Url are neither split nor merged.
				if (itm.Url!=null && itm.Url!="")
					continue;
				m_listMergedFiles.Add(itm.Pos + ".ecmx");
				nTotalSizeSplited += (Convert.ToInt32(itm.PosEnd) - itm.Pos);
					// note : (caption, imgBuf)... 'slipt-position' will be strict. 
					// note : To "eXternalModule.fs"... keyframe extract only
				if (m_bOptimizeSplitPoint)
				{
					// note : first keyframe will be extracted.
					if (!bExtracted)
					{
						bExtracted = true;
						bFirst = true;
					}
					else
					{
						bFirst = false;
					}
					// Item boundaries are added only where the start is not a keyframe or where
					// the item does not touch its neighbour. Two touching items can therefore
					// share one piece. The later item's .ecmx then never exists, and MergeFile
					// skips it.
					if (!modMediaFs.IsKeyframe(itm.Pos, bFirst, m_strFsFile))	// after split, make sure it's insightframe's position
					{
						SplitPos_Add(itm.Pos);
					}
					if (itm.Pos != Global.PrevFsPosEnd(i, m_listItemIndex))
					{
						SplitPos_Add(itm.Pos);
					}
					if (Convert.ToInt32(itm.PosEnd) != Global.NextFsPos(i, m_listItemIndex))
					{
						SplitPos_Add(Convert.ToInt32(itm.PosEnd));
					}
				}
				else
				{
					SplitPos_Add(itm.Pos);
					SplitPos_Add(Convert.ToInt32(itm.PosEnd));
				}
			}
			// the start and end postion of a .fs file, must be added in database.
			SplitPos_Add(0);
			SplitPos_Add(FsApi.GetLength(m_strFsFile));
			// generate the file to be splitedfile (.txt)
			using (System.IO.StreamWriter sw = new System.IO.StreamWriter(m_strDstFolder + @"/tmp/split.txt", false, System.Text.Encoding.Unicode))
			{
				// Each neighbouring pair of split points becomes one "start,end,path" line, so n
				// points give n-1 pieces. Each piece is named after its start, which is why
				// m_listMergedFiles uses itm.Pos + ".ecmx".
				for (int j = 0; j < this.m_listSplitPos.Count - 1; j++)
				{
					sw.WriteLine(m_listSplitPos[j] + "," + m_listSplitPos[j + 1] + "," + m_strDstFolder + @"/tmp/" + m_listSplitPos[j] + ".ecmx");
				}
			}
		}
		/// <summary>
		/// Keeps m_listSplitPos sorted ascending with no duplicates. Example: adding 700 to
		/// [0,500,900] gives [0,500,700,900], and adding 500 changes nothing. Each Insert returns
		/// at once, so the foreach never continues over a changed list.
		/// </summary>
		private void SplitPos_Add(int nAddPos)
		{
			// check exist.
			int i = 0;
			foreach (int nPos in m_listSplitPos)
			{
				if (nPos == nAddPos)
					return;
				if (nPos > nAddPos)
				{
					m_listSplitPos.Insert(i, nAddPos);
					return;
				}
				i++;
			}
			m_listSplitPos.Add(nAddPos);
		}
		private void MergeFile()
		{
			string strStatusCurr = PowerCam.Lang.GetResource("frmEditor", "msgMerging", "") + " ";
			lStatus.Text = strStatusCurr;
			// Merge all .ecmx to one file
			int i = -1;
			string strOriFile = null;
			foreach (string file in m_listMergedFiles)
			{
				i++;
				string strAppendFile = m_strDstFolder + @"/tmp/" + file;
				if (System.IO.File.Exists(strAppendFile))	// example : .\Global.tmp\1037052.ecmx
				{
					// The first piece that exists becomes media.fs, and every later piece is
					// appended to it in list order.
					if (strOriFile == null)
					{
						strOriFile = m_strDstFolder + @"/tmp/media.fs";
						Global.FsMoveFile(strAppendFile, strOriFile, true);
					}
					else
					{
						AppendFile(strOriFile, strAppendFile);
					}
				}
				// i is the index of the current file, so 4 files show 0, 25, 50 and 75 percent.
				ProgressBar.Value = i * 100 / m_listMergedFiles.Count;
				lStatus.Text = strStatusCurr + ProgressBar.Value.ToString() + "%";
				Application.DoEvents();
			}
			Global.FsMoveFile(m_strDstFolder + @"/tmp/media.fs", m_strDstFolder + @"/media.fs", true);
            Global.FsDeleteFolder(m_strDstFolder + @"/tmp");
		}
		private void AppendFile(string strOriFile, string strAppendFile)
		{
			// Append writes to tmp.fs. The old tmp.fs is removed first, so a leftover output from
			// an earlier append is not picked up.
			string strTmpDest = m_strDstFolder + @"/tmp/tmp.fs";
			if (System.IO.File.Exists(strTmpDest))
				System.IO.File.Delete(strTmpDest);
			bAppending = true;
			axEditor1.Append(strOriFile, strAppendFile, strTmpDest);
			while (bAppending)
			{
				Application.DoEvents();				
				Thread.Sleep(300);

			}
			// The merged result replaces strOriFile, so the next append builds on it.
			System.IO.File.Delete(strOriFile);
			Global.FsMoveFile(strTmpDest, strOriFile, true);
		}
		#endregion

		#region Event process... Duty --> change 'bool' status only.
		/// <summary>
		/// These handlers only clear the flags that the polling loops wait on.
		/// </summary>
		private void axEditor1_OnSplitFinished(object sender, System.EventArgs e)
		{
			bSpliting = false;
		}

		private void axEditor1_OnAppendFinish(object sender, System.EventArgs e)
		{
			bAppending = false;
		}

		#endregion
	}
}
