/*
 * Cuts a millisecond range out of a video by running ffmpeg and ffprobe as child processes on a
 * background thread. SplitVideo stores the range and starts DoSplitVideo, which picks a strategy
 * from the source's keyframe times. It stream-copies when the cut starts at zero or on a keyframe.
 * It re-encodes everything when no keyframe falls inside the range. Otherwise it re-encodes the
 * head up to the first keyframe, joins it to a stream-copied tail, then adds audio back. RunCmd
 * parses ffmpeg's stderr progress into m_nCurProcessTime, which GetProcessedTime combines with
 * completed-step totals while callers poll it and IsSplitFinished.
 */
namespace Editor
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Diagnostics;
	using System.Threading;
	using PowerCam;

	class CSplitVideoHandler
	{
		Thread				m_thSplitVideo = null;
		string				m_strSrcFile;					//源视频文件
		string				m_strDstFile;					//目标视频文件
		/// <summary>
		/// Both positions are in milliseconds; DoSplitVideo divides them by 1000 for ffmpeg's
		/// seconds arguments.
		/// </summary>
		int					m_nVideoBeginPos;				//视频剪切起始位置
		int					m_nVideoEndPos;					//视频剪切结束位置

		int					m_nCurProcessTime;				//最近显示的ffmpeg处理时间
		/// <summary>
		/// Grows by the full range length after each progress-tracked step, so each step counts as
		/// one range's worth of time.
		/// </summary>
		int					m_nProcessedTime;				//之前命令完成的时间长度
		double				m_dRatio;						//当前命令的处理时间占总时间的比例
		bool				m_bNoAudio = false;

		/// <summary>
		/// Static, so every handler shares one keyframe cache, and splitting the same source again
		/// skips the ffprobe run.
		/// </summary>
		static CKeyframeInfo m_KeyframeInfo = new CKeyframeInfo();

		/// <summary>
		/// Returns at once; the work runs on m_thSplitVideo. Progress fields are reset here so
		/// GetProcessedTime starts from zero for each split.
		/// </summary>
		public void SplitVideo(string strSrcFile, string strDstFile, int nVideoBeginPos, int nVideoEndPos, bool bNoAudio)
		{
			m_strSrcFile = strSrcFile;
			m_strDstFile = strDstFile;
			m_nVideoBeginPos = nVideoBeginPos;
			m_nVideoEndPos = nVideoEndPos;
			m_bNoAudio = bNoAudio;

			m_dRatio = 1;						//比例
			m_nProcessedTime = 0;
			m_nCurProcessTime = 0;

			m_thSplitVideo = new Thread(DoSplitVideo);
			m_thSplitVideo.Start();
		}
		private void DoSplitVideo()
		{
			if (m_nVideoBeginPos == 0)
			{
				//从头开始，直接使用末尾时间剪切
				string strArguments = "-i \"" + m_strSrcFile + "\" -c copy -t " + FsTime.GetString(m_nVideoEndPos, "ms", false, false) + " \"" + m_strDstFile + "\"";
				// Single step with m_dRatio left at 1, so progress is just the time ffmpeg
				// reports.
				RunCmd(Global.AppPath + "/ffmpeg.exe", strArguments, false, true);
				return;
			}


			m_KeyframeInfo.GetKeyframe(m_strSrcFile);
			double BeginPoint = m_nVideoBeginPos / 1000.0;
			double EndPoint = m_nVideoEndPos / 1000.0;
			string NearestKeyframeAfter = m_KeyframeInfo.GetNearestKeyframeAfter(BeginPoint);
			double dKeyframeAfter = Convert.ToDouble(NearestKeyframeAfter);
			// The cut starts exactly on a keyframe, so a plain stream copy keeps the frames
			// decodable without re-encoding.
			if (BeginPoint == dKeyframeAfter)
			{
				string args = "-ss %btime -to %etime -i \"%in\" -c copy \"%out\"";
				args = args.Replace("%in", m_strSrcFile);
				args = args.Replace("%btime", BeginPoint.ToString());
				args = args.Replace("%etime", EndPoint.ToString());
				args = args.Replace("%out", m_strDstFile);
				RunCmd(Global.AppPath + "/ffmpeg.exe", args, false, true);

				return;
			}
			// "-1" means no keyframe at or after the start. An end at or before that keyframe
			// means the whole range sits between keyframes. Example: keyframes 4 and 8, cut 5 to
			// 7, gives after = 8 and 7 <= 8, so the whole range is re-encoded.
			if (NearestKeyframeAfter == "-1" || EndPoint <= dKeyframeAfter)
			{
				//开始和结束均在关键帧中间
				string args = "-ss %btime -to %etime -i \"%in\" -bf 0 \"%out\"";
				args = args.Replace("%in", m_strSrcFile);
				args = args.Replace("%btime", BeginPoint.ToString());
				args = args.Replace("%etime", EndPoint.ToString());
				args = args.Replace("%out", m_strDstFile);
				RunCmd(Global.AppPath + "/ffmpeg.exe", args, false, true);
				return;
			}

			// Splits progress evenly across the tracked steps: three with no audio (tail, concat,
			// remux), four with audio (tail, concat, audio, mux). The head encode is not tracked.
			m_dRatio = m_bNoAudio ? 1 / 3.0 : 0.25;

			//解码成m4v，作移动准备
			string strHeadEncodeArgs = "-ss %btime -to %etime -i \"%in\" -bf 0 -an \"%out\"";
			string strHeadM4vFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".m4v");
			strHeadEncodeArgs = strHeadEncodeArgs.Replace("%in", m_strSrcFile);
			strHeadEncodeArgs = strHeadEncodeArgs.Replace("%btime", BeginPoint.ToString());
			strHeadEncodeArgs = strHeadEncodeArgs.Replace("%etime", NearestKeyframeAfter);
			strHeadEncodeArgs = strHeadEncodeArgs.Replace("%out", strHeadM4vFile);
			// Both capture flags are false, so this runs through the shell with no progress
			// parsing and adds nothing to m_nProcessedTime.
			RunCmd(Global.AppPath + "/ffmpeg.exe", strHeadEncodeArgs, false, false);

			//移动到首部
			string strHeadToTsArgs = "-i \"%in\" -c copy -bsf:v h264_mp4toannexb -f mpegts \"%out\"";
			string strHeadTsFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".ts");
			strHeadToTsArgs = strHeadToTsArgs.Replace("%in", strHeadM4vFile);
			strHeadToTsArgs = strHeadToTsArgs.Replace("%out", strHeadTsFile);
			RunCmd(Global.AppPath + "/ffmpeg.exe", strHeadToTsArgs, false, false);
			File.Delete(strHeadM4vFile);

			//复制成ts
			string strTailCopyArgs = "-ss %btime -to %etime -i \"%in\" -c copy -bsf:v h264_mp4toannexb -f mpegts -an \"%out\"";
			string strTailTsFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".ts");
			strTailCopyArgs = strTailCopyArgs.Replace("%in", m_strSrcFile);
			strTailCopyArgs = strTailCopyArgs.Replace("%btime", NearestKeyframeAfter);
			strTailCopyArgs = strTailCopyArgs.Replace("%etime", EndPoint.ToString());
			strTailCopyArgs = strTailCopyArgs.Replace("%out", strTailTsFile);
			RunCmd(Global.AppPath + "/ffmpeg.exe", strTailCopyArgs, false, true);

			m_nProcessedTime += m_nVideoEndPos - m_nVideoBeginPos;
			m_nCurProcessTime = 0;

			//连接
			string strConcatArgs = "-i \"concat:%1|%2\" -c copy \"%out\"";
			string strJoinedVideoFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".m4v");
			strConcatArgs = strConcatArgs.Replace("%1", strHeadTsFile);
			strConcatArgs = strConcatArgs.Replace("%2", strTailTsFile);
			strConcatArgs = strConcatArgs.Replace("%out", strJoinedVideoFile);
			RunCmd(Global.AppPath + "/ffmpeg.exe", strConcatArgs, false, true);

			m_nProcessedTime += m_nVideoEndPos - m_nVideoBeginPos;
			m_nCurProcessTime = 0;

			File.Delete(strHeadTsFile);
			File.Delete(strTailTsFile);

			if (m_bNoAudio)
			{
				string strVideoOnlyArgs = "-i \"%v\" -c copy \"%out\"";
				strVideoOnlyArgs = strVideoOnlyArgs.Replace("%v", strJoinedVideoFile);
				strVideoOnlyArgs = strVideoOnlyArgs.Replace("%out", m_strDstFile);
				RunCmd(Global.AppPath + "/ffmpeg.exe", strVideoOnlyArgs, false, true);

				m_nProcessedTime += m_nVideoEndPos - m_nVideoBeginPos;
				m_nCurProcessTime = 0;

				File.Delete(strJoinedVideoFile);
				return;
			}

			// Head and tail were written with -an, so audio for the whole range is cut and
			// re-encoded separately here, then muxed with the joined video.
			string strAudioArgs = "-ss %btime -to %etime -i \"%in\" \"%out\"";
			string strAudioFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".aac");
			strAudioArgs = strAudioArgs.Replace("%in", m_strSrcFile);
			strAudioArgs = strAudioArgs.Replace("%btime", BeginPoint.ToString());
			strAudioArgs = strAudioArgs.Replace("%etime", EndPoint.ToString());
			strAudioArgs = strAudioArgs.Replace("%out", strAudioFile);
			RunCmd(Global.AppPath + "/ffmpeg.exe", strAudioArgs, false, true);

			m_nProcessedTime += m_nVideoEndPos - m_nVideoBeginPos;
			m_nCurProcessTime = 0;

			string strMuxArgs = "-i \"%v\" -i \"%a\" -c copy \"%out\"";
			strMuxArgs = strMuxArgs.Replace("%v", strJoinedVideoFile);
			strMuxArgs = strMuxArgs.Replace("%a", strAudioFile);
			strMuxArgs = strMuxArgs.Replace("%out", m_strDstFile);
			RunCmd(Global.AppPath + "/ffmpeg.exe", strMuxArgs, false, true);


			m_nProcessedTime += m_nVideoEndPos - m_nVideoBeginPos;
			m_nCurProcessTime = 0;

			File.Delete(strJoinedVideoFile);
			File.Delete(strAudioFile);
		}
		/// <summary>
		/// Example with audio and a 10000 ms range: after tail and concat, processed is 20000. With
		/// ffmpeg reporting 5000, the result is (20000 + 5000) * 0.25 = 6250 of a 10000 total.
		/// </summary>
		public int GetProcessedTime()
		{
			//返回整理过的总时间
			return (int)((m_nProcessedTime + m_nCurProcessTime) * m_dRatio);
		}

		#region 具体的ffmpeg任务
		/// <summary>
		/// Also returns true before any split has been started, since the thread is still null.
		/// </summary>
		public bool IsSplitFinished()
		{
			if (m_thSplitVideo != null && m_thSplitVideo.IsAlive == true)
			{
				return false;
			}
			return true;
		}
		#endregion

		#region CMD调用ffmpeg

		/// <summary>
		/// With no capture it launches through the shell with a hidden window. Otherwise it
		/// redirects the chosen streams to the handlers below, which reset their buffers and flags
		/// per call. Any exception is caught and ignored, so DoSplitVideo carries on to its next
		/// step.
		/// </summary>
		void RunCmd(string strExecFilename, string strArguments, bool bGetStandardOutput, bool bGetStandardError)
		{
			ProcessStartInfo info = new ProcessStartInfo();
			info.FileName = strExecFilename;
			info.Arguments = strArguments;

			Process process = new Process();

			if (bGetStandardOutput == false && bGetStandardError == false)
			{
				info.UseShellExecute = true;
				info.WindowStyle = ProcessWindowStyle.Hidden;
			}
			else
			{
				info.UseShellExecute = false;
				info.CreateNoWindow = true;

				if (bGetStandardOutput)
				{
					info.RedirectStandardOutput = true;
					m_strCmdOutput = "";
					m_bOutputReceivedFinished = false;
					process.OutputDataReceived += new DataReceivedEventHandler(exeProcess_OutputDataReceived);
				}

				if (bGetStandardError)
				{
					info.RedirectStandardError = true;
					m_strCmdError = "";
					m_bErrorReceivedFinished = false;
					process.ErrorDataReceived += new DataReceivedEventHandler(exeProcess_ErrorDataReceived);
				}
			}

			try
			{
				process.StartInfo = info;
				process.Start();

				if (bGetStandardOutput)
					process.BeginOutputReadLine();
				if (bGetStandardError)
					process.BeginErrorReadLine();
				// Polls in 500 ms slices until the process exits.
				while (process.WaitForExit(500) == false)
				{
					Thread.Sleep(1);
				}

				// Exit can come before the async readers deliver their last line. This waits for
				// the end-of-stream flag for at most 10 × 500 ms = 5 s.
				if (bGetStandardOutput && m_bOutputReceivedFinished == false)
					WaitForReceivedFinished(ref m_bOutputReceivedFinished);
				if (bGetStandardError && m_bErrorReceivedFinished == false)
					WaitForReceivedFinished(ref m_bErrorReceivedFinished);

				process.Close();
			}
			catch
			{
			}
		}

		private void WaitForReceivedFinished(ref bool receivedFinished)
		{
			for (int i = 0; i < 10; i++)
			{
				if (receivedFinished == true)
					break;
				Thread.Sleep(500);
			}
		}

		private void exeProcess_ErrorDataReceived(object sender, DataReceivedEventArgs e)
		{
			// Null Data marks end of stream. An empty line also sets the flag.
			if (string.IsNullOrEmpty(e.Data) == true)
			{
				m_bErrorReceivedFinished = true;
				return;
			}
			m_strCmdError += e.Data + Environment.NewLine;

			try
			{
				// Progress lines look like "time=00:00:04.00 bitrate=…"; the text between "time="
				// and the next space goes to FsTime.GetMillisec. If no space follows, Substring
				// throws and the line is skipped by the catch.
				int nTimePos = e.Data.LastIndexOf("time=");
				if (nTimePos >= 0)
				{
					nTimePos += 5;
					int nTimePosEnd = e.Data.IndexOf(" ", nTimePos);
					string strTime = e.Data.Substring(nTimePos, nTimePosEnd - nTimePos);

					m_nCurProcessTime = FsTime.GetMillisec(strTime);

				}
			}
			catch
			{
			}
		}
		private void exeProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.Data) == true)
			{
				m_bOutputReceivedFinished = true;
				return;
			}
			m_strCmdOutput += e.Data + Environment.NewLine;
		}


		private string m_strCmdOutput;
		private string m_strCmdError;
		private bool m_bOutputReceivedFinished = false;
		private bool m_bErrorReceivedFinished = false;
		#endregion
	}

	/// <summary>
	/// Holds the sorted keyframe times of one file, kept as the exact text ffprobe printed so they
	/// can be pasted into ffmpeg arguments unchanged. RunCmd and g_strCmdOutput come from the base
	/// class.
	/// </summary>
	class CKeyframeInfo : CRunCmd
	{
		public void GetKeyframe(string strFileName)
		{
			// Cache hit: the list already belongs to this file. The name is stored only after a
			// full parse.
			if (m_strFileName == strFileName)
				return;
			m_listKeyframeInText.Clear();
			// ffprobe decodes only keyframes (-skip_frame nokey) and prints one pkt_dts_time per
			// video frame.
			string args = "-select_streams v -skip_frame nokey -show_frames -show_entries frame=pkt_dts_time \"" + strFileName + "\"";
			RunCmd(Global.AppPath + "/ffprobe.exe", args, true, true);

			string[] arrLines = g_strCmdOutput.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

			foreach (string str in arrLines)
			{
				int nPos = str.IndexOf("pkt_dts_time=");
				if (nPos >= 0)
				{
					string strTime = str.Substring(nPos + "pkt_dts_time=".Length);
					double dTime;
					// Lines whose value does not parse as a number are dropped, so the sort below
					// can convert every entry.
					if (double.TryParse(strTime, out dTime) == true)
						m_listKeyframeInText.Add(strTime);
				}
			}

			m_listKeyframeInText.Sort(delegate(string x, string y)
			{
				double dx = Convert.ToDouble(x);
				double dy = Convert.ToDouble(y);

				return dx.CompareTo(dy);
			});
			m_strFileName = strFileName;

		}

		/// <summary>
		/// Scans from the end for the largest time not above dTime, or "0" if none. Example:
		/// keyframes 0, 4.004, 8.008 and dTime 5 give "4.004".
		/// </summary>
		public string GetNearestKeyframeBefore(double dTime)
		{
			for (int i = m_listKeyframeInText.Count - 1; i >= 0 ; i--)
			{
				if (dTime >= Convert.ToDouble(m_listKeyframeInText[i]))
				{
					return m_listKeyframeInText[i];
				}
			}
			return "0";
		}

		/// <summary>
		/// Returns the smallest time not below dTime, or "-1" when dTime is past the last keyframe.
		/// With the same list, dTime 5 gives "8.008".
		/// </summary>
		public string GetNearestKeyframeAfter(double dTime)
		{
			for (int i = 0; i < m_listKeyframeInText.Count; i++)
			{
				if (dTime <= Convert.ToDouble(m_listKeyframeInText[i]))
				{
					return m_listKeyframeInText[i];
				}
			}
			return "-1";
		}

		internal List<string> m_listKeyframeInText = new List<string>();
		private string m_strFileName = "";

	}
}
