/*
 * A dialog for editing a single quiz question. The constructor builds a working QuizInfo from the
 * one passed in and groups the five answer rows, and InitialLayout then loads that instance's
 * fields into the controls. In view-only mode both frames are disabled until Edit switches to edit
 * mode. OK trims the text, validates with CanSave, and writes the controls back with SaveInfo, and
 * the caller reads the result through GetResult and m_ExitType. Position changes are raised
 * through OnSwitchQuizPosType, and SetCustomQuizPos stores the coordinates the host sends back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BasicUtility;
using PowerCam;

namespace Editor
{
    public partial class frmQuizEditor : Form
    {
        /// <summary>
        /// Raised when a position radio button is clicked or the direction combo changes. The
        /// arguments carry whether custom positioning is on and the direction code, which is -1
        /// when the top position is chosen.
        /// </summary>
        public event EventHandler<SwitchQuizPosEventArgs> OnSwitchQuizPosType;
        /// <summary>
        /// Raised by BtnEdit_Click after the form has left view mode, while the dialog stays open.
        /// </summary>
        public event EventHandler OnSwitchToEditMode;

        bool m_bViewOnly;
        /// <summary>
        /// Holds answer rows A to E in order. A row's list index is the answer number stored in
        /// QuizInfo.m_listAnswer, so this order must match the stored data.
        /// </summary>
        List<QuizAnswerCtrlSet> m_listAnswerCtrl = new List<QuizAnswerCtrlSet>();
        /// <summary>
        /// The working instance. SaveInfo and SetCustomQuizPos write only here, never to the object
        /// passed to the constructor.
        /// </summary>
        QuizInfo m_quizInfo;
        /// <summary>
        /// Set only by BtnDelete_Click and BtnEdit_Click. It keeps its default value when the
        /// dialog is confirmed without either.
        /// </summary>
        public frmQuizExitType m_ExitType;

        public frmQuizEditor(bool bViewOnly, QuizInfo quizInfo, int nMaxTime)
        {
            InitializeComponent();

            m_bViewOnly = bViewOnly;
            m_quizInfo = new QuizInfo(quizInfo);

            // The rows must exist before InitialLayout, which indexes into this list.
            this.m_listAnswerCtrl.Add(new QuizAnswerCtrlSet(Chk_A, Rdo_A, Txt_A));
            this.m_listAnswerCtrl.Add(new QuizAnswerCtrlSet(Chk_B, Rdo_B, Txt_B));
            this.m_listAnswerCtrl.Add(new QuizAnswerCtrlSet(Chk_C, Rdo_C, Txt_C));
            this.m_listAnswerCtrl.Add(new QuizAnswerCtrlSet(Chk_D, Rdo_D, Txt_D));
            this.m_listAnswerCtrl.Add(new QuizAnswerCtrlSet(Chk_E, Rdo_E, Txt_E));

            // Applies general localization first, so the specific texts InitialLayout assigns
            // afterwards take precedence.
            Lang.FormCultureLanguage(this);
            InitialLayout();
            this.QuizTimeSpinEdit.Maximum = nMaxTime;
        }

        private void InitialLayout()
        {
            this.BtnOK.Text = Lang.GetResource("frmCommon", "btnOK", "");
            this.BtnCancel.Text = Lang.GetResource("frmCommon", "btnCancel", "");

            // Item order is a contract: index 0 means single and index 1 means multiple throughout
            // the class. Setting SelectedIndex below raises QuizTypeCmb_SelectedIndexChanged,
            // which shows the matching control set before the answers are marked.
            this.QuizTypeCmb.Items.Add(Lang.GetResource(this.Name, "Single", ""));
            this.QuizTypeCmb.Items.Add(Lang.GetResource(this.Name, "Multiple", ""));
            if (this.m_quizInfo.m_qtQuizType == QuizType.qt_single)
            {
                this.QuizTypeCmb.SelectedIndex = 0;
            }
            else if (this.m_quizInfo.m_qtQuizType == QuizType.qt_multiple)
            {
                this.QuizTypeCmb.SelectedIndex = 1;
            }

            // Moves each checkbox onto its radio button, one pixel lower, so only the visible set
            // of the pair shows. For example, Chk_A moves from (281,208) to (12,208), under Rdo_A
            // at (12,207).
            for (int i = 0; i < this.m_listAnswerCtrl.Count; i++)
            {
                this.m_listAnswerCtrl[i].m_CheckBox.Location = new System.Drawing.Point(
                    this.m_listAnswerCtrl[i].m_RadioButton.Location.X, this.m_listAnswerCtrl[i].m_RadioButton.Location.Y + 1);
            }

            #region QuizInfo to layout
            // Stored answer indices of 5 or more are ignored. For a single-choice quiz, checking
            // several radio buttons in the same group box leaves only the last one checked,
            // because radio buttons in a container exclude each other.
            foreach (int answerSn in m_quizInfo.m_listAnswer)
            {
                if (m_quizInfo.m_qtQuizType == QuizType.qt_single)
                {
                    if (answerSn < this.m_listAnswerCtrl.Count)
                    {
                        this.m_listAnswerCtrl[answerSn].m_RadioButton.Checked = true;
                    }
                }
                else if (m_quizInfo.m_qtQuizType == QuizType.qt_multiple)
                {
                    if (answerSn < this.m_listAnswerCtrl.Count)
                    {
                        this.m_listAnswerCtrl[answerSn].m_CheckBox.Checked = true;
                    }
                }
            }
            // Copies texts up to whichever is shorter, the five rows or the stored strings. Any
            // rows beyond that keep their designer text.
            for (int i = 0; (i < this.m_listAnswerCtrl.Count) && (i < m_quizInfo.m_listStrAnswer.Count); i++)
            {
                this.m_listAnswerCtrl[i].m_TextBox.Text = m_quizInfo.m_listStrAnswer[i];
            }
            this.ChkCanPass.Checked = m_quizInfo.m_bCanPass;
            this.TxtQuizTitle.Text = m_quizInfo.m_strQuizTitle;
            this.TxtQuizComment.Text = m_quizInfo.m_strQuizComment;

            // Places the time selector 5 pixels to the right of its label, because the localized
            // label width can change.
            this.QuizTimeSpinEdit.Location = new System.Drawing.Point(this.LblQuizTime.Right + 5, this.QuizTimeSpinEdit.Top);
            this.QuizTimeSpinEdit.TimespanInMs = m_quizInfo.m_nQuizTime;

            //QuizDirection initial.
            this.QuizDirectionCmb.Items.Add(Lang.GetResource(this.Name, "LblQuizDirection_LT", ""));
            this.QuizDirectionCmb.Items.Add(Lang.GetResource(this.Name, "LblQuizDirection_RT", ""));
            this.QuizDirectionCmb.Items.Add(Lang.GetResource(this.Name, "LblQuizDirection_RB", ""));
            this.QuizDirectionCmb.Items.Add(Lang.GetResource(this.Name, "LblQuizDirection_LB", ""));
            // Maps the direction codes 0, 2, 4 and 6 to combo indices 0 to 3, and any other code
            // falls back to index 0. Setting the index raises
            // QuizDirectionCmb_SelectedIndexChanged, but no outside handler can be attached while
            // the constructor is still running.
            switch (m_quizInfo.m_nQuizDirection)
            {
                case 0:
                    this.QuizDirectionCmb.SelectedIndex = 0;
                    break;
                case 2:
                    this.QuizDirectionCmb.SelectedIndex = 1;
                    break;
                case 4:
                    this.QuizDirectionCmb.SelectedIndex = 2;
                    break;
                case 6:
                    this.QuizDirectionCmb.SelectedIndex = 3;
                    break;
                default:
                    this.QuizDirectionCmb.SelectedIndex = 0;
                    break;
            }

            // The direction controls are enabled only in custom mode, the same rule the two
            // position click handlers keep.
            if (m_quizInfo.m_bCustomPos == true)
            {
                RdoQuizPositionCustom.Checked = true;
                LblQuizDirection.Enabled = true;
                QuizDirectionCmb.Enabled = true;
            }
            else
            {
                RdoQuizPositionTop.Checked = true;
                LblQuizDirection.Enabled = false;
                QuizDirectionCmb.Enabled = false;
            }
            #endregion

            // Applied last, after every control already holds its value.
            if (m_bViewOnly)
            {
                SwitchToViewMode();
            }
        }

        /// <summary>
        /// Values remain visible but cannot be edited. Cancel is relabelled as Close and still
        /// returns DialogResult.Cancel.
        /// </summary>
        private void SwitchToViewMode()
        {
            this.BtnOK.Visible = false;
            this.BtnCancel.Visible = true;
            this.BtnCancel.Text = Lang.GetResource(this.Name, "BtnClose", "");
            this.BtnEdit.Visible = true;
            this.BtnDelete.Visible = true;
            this.frameQuiz.Enabled = false;
            this.frameConfig.Enabled = false;
        }

        /// <summary>
        /// Reverses SwitchToViewMode and restores the standard Cancel text.
        /// </summary>
        private void SwitchToEditMode()
        {
            this.BtnOK.Visible = true;
            this.BtnCancel.Visible = true;
            this.BtnCancel.Text = Lang.GetResource("frmCommon", "btnCancel", "");
            this.BtnEdit.Visible = false;
            this.BtnDelete.Visible = false;
            this.frameQuiz.Enabled = true;
            this.frameConfig.Enabled = true;
        }

        /// <summary>
        /// Carries the marks across when the type changes: each row's newly shown control copies
        /// the state of the hidden one. Going from multiple to single with A and C checked leaves
        /// only radio C checked, because the radio buttons exclude each other.
        /// </summary>
        private void QuizTypeCmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.QuizTypeCmb.SelectedIndex == 0) // single quiz
            {
                for (int i = 0; i < this.m_listAnswerCtrl.Count; i++)
                {
                    this.m_listAnswerCtrl[i].m_RadioButton.Visible = true;
                    this.m_listAnswerCtrl[i].m_CheckBox.Visible = false;
                    this.m_listAnswerCtrl[i].m_RadioButton.Checked = this.m_listAnswerCtrl[i].m_CheckBox.Checked;
                }
            }
            else if (this.QuizTypeCmb.SelectedIndex == 1) // multiple quiz
            {
                for (int i = 0; i < this.m_listAnswerCtrl.Count; i++)
                {
                    this.m_listAnswerCtrl[i].m_RadioButton.Visible = false;
                    this.m_listAnswerCtrl[i].m_CheckBox.Visible = true;
                    this.m_listAnswerCtrl[i].m_CheckBox.Checked = this.m_listAnswerCtrl[i].m_RadioButton.Checked;
                }
            }
        }

        /// <summary>
        /// Checks four rules in order and stops at the first failure with a message. The title must
        /// not be empty, there must be at least two non-blank answers, at least one marked answer
        /// must have text, and no blank row may sit above a filled one.
        /// </summary>
        bool CanSave()
        {
            if (this.TxtQuizTitle.Text == "")
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgTitleNeedText", ""));
                return false;
            }

            int nTextBoxCount = 0;
            foreach (QuizAnswerCtrlSet ctrlSet in this.m_listAnswerCtrl)
            {
                if (ctrlSet.m_TextBox.Text.Trim() != "")
                {
                    nTextBoxCount++;
                }
            }
            if (nTextBoxCount < 2)
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgNeed2Answers", ""));
                return false;
            }

            bool bNoMarkedAnswer = true;
            foreach (QuizAnswerCtrlSet ctrlSet in this.m_listAnswerCtrl)
            {
                if ((this.QuizTypeCmb.SelectedIndex == 0) && ctrlSet.m_RadioButton.Checked && (ctrlSet.m_TextBox.Text.Trim() != ""))
                {
                    bNoMarkedAnswer = false;
                    break;
                }
                else if ((this.QuizTypeCmb.SelectedIndex == 1) && ctrlSet.m_CheckBox.Checked && (ctrlSet.m_TextBox.Text.Trim() != ""))
                {
                    bNoMarkedAnswer = false;
                    break;
                }
            }
            if (bNoMarkedAnswer == true)
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgPleaseEnterAns", ""));
                return false;
            }

            // Finds a gap, meaning a blank row followed later by a filled row, such as A filled, B
            // blank and C filled.
            bool bWrongAnswers = false;
            bool bEmpty = false;
            foreach (QuizAnswerCtrlSet ctrlSet in this.m_listAnswerCtrl)
            {
                if (ctrlSet.m_TextBox.Text.Trim() == "")
                {
                    bEmpty = true;
                }
                else
                {
                    if (bEmpty == true)
                    {
                        bWrongAnswers = true;
                        break;
                    }
                }
            }
            if (bWrongAnswers == true)
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgEmptyAnswer", ""));
                // Bubble-compacts the answers upward, moving each text together with both of its
                // marks. Count-1 passes are enough to move any answer past every gap; for example,
                // "A, blank, C" becomes "A, C, blank". It still returns false, so the user sees
                // the compacted list and presses OK again.
                for (int i = 0; i < this.m_listAnswerCtrl.Count - 1; i++)
                {
                    for (int j = 0; j < this.m_listAnswerCtrl.Count - 1; j++)
                    {
                        if ((this.m_listAnswerCtrl[j].m_TextBox.Text.Trim() == "") && (this.m_listAnswerCtrl[j + 1].m_TextBox.Text.Trim() != ""))
                        {
                            this.m_listAnswerCtrl[j].m_TextBox.Text = this.m_listAnswerCtrl[j + 1].m_TextBox.Text.Trim();
                            this.m_listAnswerCtrl[j + 1].m_TextBox.Text = "";

                            this.m_listAnswerCtrl[j].m_CheckBox.Checked = this.m_listAnswerCtrl[j + 1].m_CheckBox.Checked;
                            this.m_listAnswerCtrl[j + 1].m_CheckBox.Checked = false;

                            this.m_listAnswerCtrl[j].m_RadioButton.Checked = this.m_listAnswerCtrl[j + 1].m_RadioButton.Checked;
                            this.m_listAnswerCtrl[j + 1].m_RadioButton.Checked = false;
                        }
                    }
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Relies on CanSave having passed, so filled rows run contiguously from A. The loop stops
        /// at the first blank row, and each marked row's position becomes its answer index.
        /// </summary>
        private void SaveInfo()
        {
            if (this.QuizTypeCmb.SelectedIndex == 0) // single quiz
            {
                m_quizInfo.m_qtQuizType = QuizType.qt_single;
            }
            else if (this.QuizTypeCmb.SelectedIndex == 1) // multiple quiz
            {
                m_quizInfo.m_qtQuizType = QuizType.qt_multiple;
            }
            // Both lists are rebuilt from scratch, so rows removed by the user leave no stale
            // entries.
            m_quizInfo.m_listAnswer.Clear();
            m_quizInfo.m_listStrAnswer.Clear();

            for (int i = 0; i < this.m_listAnswerCtrl.Count; i++)
            {
                if (this.m_listAnswerCtrl[i].m_TextBox.Text.Trim() == "")
                {
                    break;
                }

                m_quizInfo.m_listStrAnswer.Add(this.m_listAnswerCtrl[i].m_TextBox.Text);
                if (m_quizInfo.m_qtQuizType == QuizType.qt_single)
                {
                    if (this.m_listAnswerCtrl[i].m_RadioButton.Checked == true)
                    {
                        m_quizInfo.m_listAnswer.Add(i);
                    }
                }
                else if (m_quizInfo.m_qtQuizType == QuizType.qt_multiple)
                {
                    if (this.m_listAnswerCtrl[i].m_CheckBox.Checked == true)
                    {
                        m_quizInfo.m_listAnswer.Add(i);
                    }
                }
            }

            m_quizInfo.m_bCanPass = this.ChkCanPass.Checked;

            m_quizInfo.m_strQuizTitle = this.TxtQuizTitle.Text;
            m_quizInfo.m_strQuizComment = this.TxtQuizComment.Text;

            // Stores the direction code even when top positioning is chosen; m_bCustomPos says
            // whether it applies.
            m_quizInfo.m_nQuizTime = this.QuizTimeSpinEdit.TimespanInMs;
            m_quizInfo.m_nQuizDirection = MapCmbToInt_QuizDirection();

            if (RdoQuizPositionCustom.Checked == true)
            {
                m_quizInfo.m_bCustomPos = true;
            }
            else
            {
                m_quizInfo.m_bCustomPos = false;
            }
        }

        /// <summary>
        /// The inverse of the mapping in InitialLayout: indices 0 to 3 give 0, 2, 4 and 6. No
        /// selection, which is index -1, gives 0.
        /// </summary>
        int MapCmbToInt_QuizDirection()
        {
            int nTempDirection = 0;
            switch (this.QuizDirectionCmb.SelectedIndex)
            {
                case 0:
                    nTempDirection = 0;
                    break;
                case 1:
                    nTempDirection = 2;
                    break;
                case 2:
                    nTempDirection = 4;
                    break;
                case 3:
                    nTempDirection = 6;
                    break;
                default:
                    nTempDirection = 0;
                    break;
            }
            return nTempDirection;
        }

        /// <summary>
        /// Trims first so that CanSave and SaveInfo see the trimmed text. The trimmed text also
        /// stays in the boxes when validation fails.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.TxtQuizTitle.Text = this.TxtQuizTitle.Text.Trim();
            this.TxtQuizComment.Text = this.TxtQuizComment.Text.Trim();
            foreach (QuizAnswerCtrlSet ctrlSet in this.m_listAnswerCtrl)
            {
                ctrlSet.m_TextBox.Text = ctrlSet.m_TextBox.Text.Trim();
            }
            if (!CanSave())
            {
                return;
            }

            SaveInfo();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Returns the working instance. It holds saved values only after OK; otherwise it holds
        /// the initial values plus any coordinates from SetCustomQuizPos.
        /// </summary>
        public QuizInfo GetResult()
        {
            return m_quizInfo;
        }

        /// <summary>
        /// Delete also closes with DialogResult.OK, so callers must check m_ExitType to tell it
        /// apart from a save.
        /// </summary>
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            m_ExitType = frmQuizExitType.Delete;
            this.Close();
        }

        /// <summary>
        /// Switches the open dialog to edit mode. m_ExitType stays Modify if OK later saves.
        /// </summary>
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            m_ExitType = frmQuizExitType.Modify;
            m_bViewOnly = false;
            SwitchToEditMode();
            if(OnSwitchToEditMode != null)
                OnSwitchToEditMode(this, new EventArgs());
        }

        /// <summary>
        /// This is also the Close button in view mode.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void RdoQuizPositionTop_Click(object sender, EventArgs e)
        {
            LblQuizDirection.Enabled = false;
            QuizDirectionCmb.Enabled = false;
            if (OnSwitchQuizPosType != null)
                OnSwitchQuizPosType(this, new SwitchQuizPosEventArgs(false, -1));
        }

        private void RdoQuizPositionCustom_Click(object sender, EventArgs e)
        {
            LblQuizDirection.Enabled = true;
            QuizDirectionCmb.Enabled = true;
            if (OnSwitchQuizPosType != null)
                OnSwitchQuizPosType(this, new SwitchQuizPosEventArgs(true, MapCmbToInt_QuizDirection()));
        }

        /// <summary>
        /// Writes straight into the working instance. No control shows these values and SaveInfo
        /// does not overwrite them, so they are kept through OK.
        /// </summary>
        public void SetCustomQuizPos(float fX, float fY)
        {
            m_quizInfo.m_fCustomPosX = fX;
            m_quizInfo.m_fCustomPosY = fY;
        }

        /// <summary>
        /// Reports every direction change as custom positioning. The combo can only be changed in
        /// custom mode, because it is disabled otherwise.
        /// </summary>
        private void QuizDirectionCmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (OnSwitchQuizPosType != null)
                OnSwitchQuizPosType(this, new SwitchQuizPosEventArgs(true, MapCmbToInt_QuizDirection()));
        }
    }
}
