using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageFinder80
{
    /// <summary>
    /// Asks for the SQL query of a database source and stores it with gui.setSQL.
    /// </summary>
    internal class Parameter_DbmsInput : Form
    {
        internal TextBox textBoxSQL = new TextBox();
        internal Button buttonOK = new Button();
        private readonly GUIRelated gui;

        /// <summary>
        /// Mode 0 asks for image paths, mode 1 for image paths with x, y, w and h.
        /// </summary>
        public Parameter_DbmsInput(GUIRelated gui1, int mode)
        {
            gui = gui1;
            Text = "SQL Query";
            ClientSize = new Size(520, 110);
            textBoxSQL.SetBounds(10, 10, 500, 50);
            textBoxSQL.Multiline = true;
            textBoxSQL.Text = gui.getSQL() != "NA" ? gui.getSQL()
                : mode == 0 ? "SELECT path FROM images" : "SELECT path, x, y, w, h FROM segments";
            buttonOK.SetBounds(430, 70, 80, 28);
            buttonOK.Text = "OK";
            buttonOK.Click += buttonOK_Click;
            AcceptButton = buttonOK;
            Controls.Add(textBoxSQL);
            Controls.Add(buttonOK);
        }

        internal void buttonOK_Click(object sender, EventArgs e)
        {
            gui.setSQL(textBoxSQL.Text);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
