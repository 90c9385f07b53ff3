namespace Dravirix.TextLab.App
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip trayMenu;
        private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private System.Windows.Forms.ToolStripSeparator separatorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registerMenuItem;
        private System.Windows.Forms.ContextMenuStrip popupMenu;
        private System.Windows.Forms.ToolStripMenuItem tablingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formattingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem whitespacesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem charactersMenuItem;
        private System.Windows.Forms.ContextMenuStrip tablingMenu;
        private System.Windows.Forms.ContextMenuStrip formatMenu;
        private System.Windows.Forms.ContextMenuStrip whitespaceMenu;
        private System.Windows.Forms.ContextMenuStrip charactersMenu;
        private System.Windows.Forms.ToolStripMenuItem listsMenuItem;
        private System.Windows.Forms.ContextMenuStrip listsMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem programmingMenuItem;
        private System.Windows.Forms.ContextMenuStrip programmingMenu;
        private System.Windows.Forms.ToolStripMenuItem externalsMenuItem;
        private System.Windows.Forms.ContextMenuStrip externalsMenu;
        private System.Windows.Forms.ToolStripMenuItem lastActionMenuItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Mono's NotifyIcon does not join the container, and left undisposed it crashes
                // Mono at exit.
                notifyIcon.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.popupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lastActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tablingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tablingMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.formattingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formatMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.listsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.charactersMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.charactersMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.whitespacesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.whitespaceMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.programmingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.programmingMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.externalsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.externalsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.trayMenu.SuspendLayout();
            this.popupMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipText = "Successfully started";
            this.notifyIcon.BalloonTipTitle = "TextLab";
            this.notifyIcon.ContextMenuStrip = this.trayMenu;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "TextLab";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // trayMenu
            // 
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsMenuItem,
            this.registerMenuItem,
            this.separatorMenuItem,
            this.aboutMenuItem,
            this.exitMenuItem});
            this.trayMenu.Name = "contextMenuStrip1";
            this.trayMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.trayMenu.ShowImageMargin = false;
            this.trayMenu.Size = new System.Drawing.Size(126, 98);
            this.trayMenu.Text = "sdfasdf";
            // 
            // optionsMenuItem
            // 
            this.optionsMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.optionsMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.optionsMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.optionsMenuItem.Name = "optionsMenuItem";
            this.optionsMenuItem.ShowShortcutKeys = false;
            this.optionsMenuItem.Size = new System.Drawing.Size(125, 22);
            this.optionsMenuItem.Text = "&Options...";
            this.optionsMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // registerMenuItem
            // 
            this.registerMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.registerMenuItem.Name = "registerMenuItem";
            this.registerMenuItem.ShowShortcutKeys = false;
            this.registerMenuItem.Size = new System.Drawing.Size(125, 22);
            this.registerMenuItem.Text = "Registration...";
            this.registerMenuItem.Click += new System.EventHandler(this.registerMenuItem_Click);
            // 
            // separatorMenuItem
            // 
            this.separatorMenuItem.Name = "separatorMenuItem";
            this.separatorMenuItem.Size = new System.Drawing.Size(122, 6);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.aboutMenuItem.MergeAction = System.Windows.Forms.MergeAction.Remove;
            this.aboutMenuItem.Name = "aboutMenuItem";
            this.aboutMenuItem.ShowShortcutKeys = false;
            this.aboutMenuItem.Size = new System.Drawing.Size(125, 22);
            this.aboutMenuItem.Text = "&About TextLab...";
            this.aboutMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.ShowShortcutKeys = false;
            this.exitMenuItem.Size = new System.Drawing.Size(125, 22);
            this.exitMenuItem.Text = "E&xit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // popupMenu
            // 
            this.popupMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.popupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lastActionMenuItem,
            this.toolStripMenuItem2,
            this.tablingMenuItem,
            this.formattingMenuItem,
            this.listsMenuItem,
            this.charactersMenuItem,
            this.whitespacesMenuItem,
            this.programmingMenuItem,
            this.externalsMenuItem});
            this.popupMenu.Name = "popupMenu";
            this.popupMenu.Size = new System.Drawing.Size(142, 186);
            this.popupMenu.Text = "Abcd";
            this.popupMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.popupMenu_Closed);
            // 
            // LastActionMenuItem
            // 
            this.lastActionMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.lastActionMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lastActionMenuItem.Name = "lastActionMenuItem";
            this.lastActionMenuItem.ShowShortcutKeys = false;
            this.lastActionMenuItem.Size = new System.Drawing.Size(120, 22);
            this.lastActionMenuItem.Text = "Last Action";
            this.lastActionMenuItem.Click += new System.EventHandler(this.OnPopupAction);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(135, 6);
            // 
            // tablingMenuItem
            // 
            this.tablingMenuItem.DropDown = this.tablingMenu;
            this.tablingMenuItem.Name = "tablingMenuItem";
            this.tablingMenuItem.ShowShortcutKeys = false;
            this.tablingMenuItem.Size = new System.Drawing.Size(141, 22);
            this.tablingMenuItem.Text = "Table";
            // 
            // tablingMenu
            // 
            this.tablingMenu.Name = "tablingMenu";
            this.tablingMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // formattingMenuItem
            // 
            this.formattingMenuItem.DropDown = this.formatMenu;
            this.formattingMenuItem.Name = "formattingMenuItem";
            this.formattingMenuItem.ShowShortcutKeys = false;
            this.formattingMenuItem.Size = new System.Drawing.Size(141, 22);
            this.formattingMenuItem.Text = "Paragraph";
            // 
            // formatMenu
            // 
            this.formatMenu.Name = "formatMenu";
            this.formatMenu.OwnerItem = this.formattingMenuItem;
            this.formatMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // listsMenuItem
            // 
            this.listsMenuItem.DropDown = this.listsMenu;
            this.listsMenuItem.Name = "listsMenuItem";
            this.listsMenuItem.Size = new System.Drawing.Size(141, 22);
            this.listsMenuItem.Text = "List";
            // 
            // listsMenu
            // 
            this.listsMenu.Name = "charactersMenu";
            this.listsMenu.OwnerItem = this.listsMenuItem;
            this.listsMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // charactersMenuItem
            // 
            this.charactersMenuItem.DropDown = this.charactersMenu;
            this.charactersMenuItem.Name = "charactersMenuItem";
            this.charactersMenuItem.Size = new System.Drawing.Size(141, 22);
            this.charactersMenuItem.Text = "Characters";
            // 
            // charactersMenu
            // 
            this.charactersMenu.Name = "charactersMenu";
            this.charactersMenu.OwnerItem = this.charactersMenuItem;
            this.charactersMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // whitespacesMenuItem
            // 
            this.whitespacesMenuItem.DropDown = this.whitespaceMenu;
            this.whitespacesMenuItem.Name = "whitespacesMenuItem";
            this.whitespacesMenuItem.ShowShortcutKeys = false;
            this.whitespacesMenuItem.Size = new System.Drawing.Size(141, 22);
            this.whitespacesMenuItem.Text = "Whitespaces";
            // 
            // whitespaceMenu
            // 
            this.whitespaceMenu.Name = "whitespaceMenu";
            this.whitespaceMenu.OwnerItem = this.whitespacesMenuItem;
            this.whitespaceMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // programmingMenuItem
            // 
            this.programmingMenuItem.DropDown = this.programmingMenu;
            this.programmingMenuItem.Name = "programmingMenuItem";
            this.programmingMenuItem.ShowShortcutKeys = false;
            this.programmingMenuItem.Size = new System.Drawing.Size(141, 22);
            this.programmingMenuItem.Text = "Programming";
            // 
            // programmingMenu
            // 
            this.programmingMenu.Name = "charactersMenu";
            this.programmingMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // externalsMenuItem
            // 
            this.externalsMenuItem.DropDown = this.externalsMenu;
            this.externalsMenuItem.Name = "externalsMenuItem";
            this.externalsMenuItem.ShowShortcutKeys = false;
            this.externalsMenuItem.Size = new System.Drawing.Size(141, 22);
            this.externalsMenuItem.Text = "Custom Actions";
            // 
            // externalsMenu
            // 
            this.externalsMenu.Name = "charactersMenu";
            this.externalsMenu.ShowImageMargin = false;
            this.externalsMenu.Size = new System.Drawing.Size(36, 4);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(104, 19);
            this.ControlBox = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.trayMenu.ResumeLayout(false);
            this.popupMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
