using System.Drawing;
using System.Windows.Forms;

namespace ImageFinder80
{
    partial class Form1
    {
        internal TextBox textBox1, textBox2, textBox3, textBox4, textBox5, textBox6, textBox10;
        internal PictureBox pictureBox1, pictureBox2, pictureBox3, pictureBox4, pictureBox6;
        internal RichTextBox richTextBox1;
        internal Button button1, button2, button3, button4, button5, button6, button7, button8, button9;
        internal FolderBrowserDialog folderBrowserDialog1;
        internal OpenFileDialog openFileDialog1;
        internal StatusStrip statusStrip1;
        internal ToolStripStatusLabel toolStripStatusLabel1;
        internal MenuStrip menuStrip1;

        private void InitializeComponent()
        {
            folderBrowserDialog1 = new FolderBrowserDialog();
            openFileDialog1 = new OpenFileDialog();
            menuStrip1 = new MenuStrip();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel("Ready");
            statusStrip1.Items.Add(toolStripStatusLabel1);

            // Key, source and the buttons that step through the source.
            button1 = button("Key", 10, 32, (s, e) => gui.Button_Key());
            button2 = button("Source", 90, 32, (s, e) => gui.Button_Source(gui.iMode));
            button3 = button("Sub Dir", 170, 32, (s, e) => gui.Button_Mode());
            button4 = button("First", 250, 32, (s, e) => gui.Button_First_source(true));
            button5 = button("Next", 330, 32, (s, e) => gui.Button_Next_source());
            button7 = button("Previous", 410, 32, (s, e) => gui.Button_Previous_source());
            button6 = button("Live Start", 490, 32, (s, e) => gui.Button_Live());
            button8 = button("Filtered", 570, 32, (s, e) => gui.Button_Filtered());
            button9 = button("Original", 650, 32, (s, e) => gui.Button_OriginalImage());

            textBox1 = textBox(10, 66, 390, "");
            textBox1.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) gui.TextBox_Key(); };
            textBox2 = textBox(410, 66, 390, "");
            textBox3 = textBox(820, 32, 40, "0");
            textBox4 = textBox(865, 32, 40, "0");
            textBox5 = textBox(910, 32, 40, "0");
            textBox6 = textBox(955, 32, 40, "0");
            textBox10 = textBox(820, 66, 175, "");

            pictureBox1 = pictureBox(10, 96, 390, 290);
            pictureBox2 = pictureBox(410, 96, 390, 290);
            pictureBox3 = pictureBox(810, 96, 185, 140);
            pictureBox4 = pictureBox(810, 246, 90, 140);
            pictureBox6 = pictureBox(905, 246, 90, 140);

            richTextBox1 = new RichTextBox();
            richTextBox1.SetBounds(10, 396, 985, 250);
            Controls.Add(richTextBox1);

            menuStrip1.Items.Add(menu("Signature",
                item("Segment Signatures of the Key", (s, e) => signatureOfKey(false)),
                item("OCR Signatures of the Key", (s, e) => signatureOfKey(true)),
                item("Signature Library of the Source", (s, e) => libraryOfSource(false)),
                item("OCR Signature Library of the Source", (s, e) => libraryOfSource(true))));
            menuStrip1.Items.Add(menu("Match",
                item("1:N, Library from File", (s, e) => match1N(0)),
                item("1:N, Preloaded Library", (s, e) => match1N(1))));
            menuStrip1.Items.Add(menu("Small Segment",
                item("1:1 NeuralFilter", (s, e) => smallSegment11(0)),
                item("1:1 BioFilter", (s, e) => smallSegment11(1)),
                item("1:1 Unsupervised", (s, e) => smallSegment11(2)),
                item("1:N NeuralFilter", (s, e) => smallSegment1N())));
            menuStrip1.Items.Add(menu("Haar Segment",
                item("1:1", (s, e) => haarSegment11()),
                item("1:N", (s, e) => haarSegment1N())));
            menuStrip1.Items.Add(menu("NeuralNet",
                item("Train", (s, e) => neuralNetTrain()),
                item("1:1 Max", (s, e) => neuralNet11(0)),
                item("1:1 ROI", (s, e) => neuralNet11(1)),
                item("1:N Same Size", (s, e) => neuralNet1N(true)),
                item("1:N Different Size", (s, e) => neuralNet1N(false))));
            menuStrip1.Items.Add(menu("Training",
                item("Train BioFilter ...", (s, e) => trainFilter(true)),
                item("Train NeuralFilter ...", (s, e) => trainFilter(false))));

            Controls.Add(statusStrip1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            ClientSize = new Size(1005, 680);
            Text = "ImageFinder80";
        }

        private Button button(string text, int x, int y, System.EventHandler click)
        {
            Button b = new Button();
            b.SetBounds(x, y, 75, 28);
            b.Text = text;
            b.Click += click;
            Controls.Add(b);
            return b;
        }

        private TextBox textBox(int x, int y, int w, string text)
        {
            TextBox t = new TextBox();
            t.SetBounds(x, y, w, 24);
            t.Text = text;
            Controls.Add(t);
            return t;
        }

        private PictureBox pictureBox(int x, int y, int w, int h)
        {
            PictureBox p = new PictureBox();
            p.SetBounds(x, y, w, h);
            p.BorderStyle = BorderStyle.FixedSingle;
            p.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(p);
            return p;
        }

        private static ToolStripMenuItem menu(string text, params ToolStripItem[] items)
        {
            ToolStripMenuItem m = new ToolStripMenuItem(text);
            m.DropDownItems.AddRange(items);
            return m;
        }

        private static ToolStripMenuItem item(string text, System.EventHandler click)
        {
            return new ToolStripMenuItem(text, null, click);
        }
    }
}
