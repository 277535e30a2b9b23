/*
 * Shows the help page in an embedded web browser and handles the two menu items: one closes the
 * window, the other shows an about box that includes the executing assembly's version.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace OrionMobileWinMobile
{
    /// <summary>
    /// Окно с помощью
    /// </summary>
    public partial class FormHelp : Form
    {
        public FormHelp()
        {
            InitializeComponent();
            // The help page is looked up in a Doc folder beside the executing assembly's first
            // module, so it must be installed next to the program.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName.ToString());
            HelpWebBrowser.Url = new Uri(path + @"\Doc\Help.htm");
        }

        private void BackMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AboutMenuItem_Click(object sender, EventArgs e)
        {
            string versNum = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            MessageBox.Show("Orion Mobile. WinMobile version.\r\n" + 
                            "ZAO NVP TORDEZO, 2009\r\n" +
                            "Version: " + versNum,
                            "About...",
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk,
                MessageBoxDefaultButton.Button1);
        }
    }

}
