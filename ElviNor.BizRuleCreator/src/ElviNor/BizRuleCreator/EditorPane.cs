namespace ElviNor.BizRuleCreator
{
    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Shell;

    /// <summary>
    /// The editor of a .belnebex document: the ruleset management panel, showing that file.
    /// </summary>
    public sealed class EditorPane : WindowPane
    {
        private readonly Panel host = new Panel { Dock = DockStyle.Fill };

        public EditorPane(IServiceProvider provider, string belneBexFile) : base(provider)
        {
            Dialog = new frmBelneBexAdminDialog { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill };
            host.Size = Dialog.Size;
            host.Controls.Add(Dialog);
            Dialog.Show();
            // The panel loads (and sets up its lists) once its window exists.
            host.CreateControl();
            Dialog.OpenBelneBexFile(belneBexFile);
        }

        public frmBelneBexAdminDialog Dialog { get; private set; }

        public override IWin32Window Window
        {
            get { return host; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                host.Dispose();
            base.Dispose(disposing);
        }
    }
}
