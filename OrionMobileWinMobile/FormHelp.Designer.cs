using System;
using System.Windows.Forms;

namespace OrionMobileWinMobile
{
    partial class FormHelp
    {
        /// <summary>
        /// Освобождение всех используемых ресурсов.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp));
            this.FormHelpMainMenu = new System.Windows.Forms.MainMenu();
            this.BackMenuItem = new System.Windows.Forms.MenuItem();
            this.AboutMenuItem = new System.Windows.Forms.MenuItem();
            this.HelpWebBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // FormHelpMainMenu
            // 
            this.FormHelpMainMenu.MenuItems.Add(this.BackMenuItem);
            this.FormHelpMainMenu.MenuItems.Add(this.AboutMenuItem);
            // 
            // BackMenuItem
            // 
            resources.ApplyResources(this.BackMenuItem, "BackMenuItem");
            this.BackMenuItem.Click += new System.EventHandler(this.BackMenuItem_Click);
            // 
            // AboutMenuItem
            // 
            resources.ApplyResources(this.AboutMenuItem, "AboutMenuItem");
            this.AboutMenuItem.Click += new System.EventHandler(this.AboutMenuItem_Click);
            // 
            // HelpWebBrowser
            // 
            resources.ApplyResources(this.HelpWebBrowser, "HelpWebBrowser");
            this.HelpWebBrowser.Name = "HelpWebBrowser";
            // 
            // FormHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.HelpWebBrowser);
            this.Menu = this.FormHelpMainMenu;
            this.Name = "FormHelp";
            this.ResumeLayout(false);

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private MainMenu FormHelpMainMenu;
        private MenuItem BackMenuItem;
        private MenuItem AboutMenuItem;
        private WebBrowser HelpWebBrowser;


    }

}
