/*
 * Bundles a check box, a radio button and a text box into one object whose public fields hold the
 * references passed to the constructor.
 */
using System.Windows.Forms;

namespace Editor
{
    public class QuizAnswerCtrlSet
    {
        public CheckBox m_CheckBox;
        public RadioButton m_RadioButton;
        public TextBox m_TextBox;

        public QuizAnswerCtrlSet(CheckBox checkBox, RadioButton radioButton, TextBox textBox)
        {
            m_CheckBox = checkBox;
            m_RadioButton = radioButton;
            m_TextBox = textBox;
        }
    }
}
