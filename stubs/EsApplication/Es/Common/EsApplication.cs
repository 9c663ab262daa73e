// Stand-in for the maker's shared library (EsApplication.dll): the application start and its about box.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Es.Common
{
    public static class EsApplication
    {
        /// <summary>Имя приложения для службы обновлений.</summary>
        public static string UpdateServiceName { get; private set; }

        /// <summary>Адрес службы обновлений; пустой адрес означает, что спрашивать некого.</summary>
        public static string UpdateServiceUrl { get; private set; }

        public static void UseUpdateService(string name, string url)
        {
            UpdateServiceName = name;
            UpdateServiceUrl = url;
        }

        public static void Run<TForm>() where TForm : Form, new()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TForm());
        }

        public static void ShowAboutBox()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var title = assembly.GetCustomAttribute<AssemblyTitleAttribute>();
            var copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>();

            using (var form = new Form())
            {
                form.Text = "О программе";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.ClientSize = new Size(320, 120);

                var label = new Label
                {
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Text = string.Format("{0}\nВерсия {1}\n{2}",
                        title != null && title.Title.Length > 0 ? title.Title : assembly.GetName().Name,
                        assembly.GetName().Version,
                        copyright != null ? copyright.Copyright : string.Empty)
                };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(label);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                form.ShowDialog();
            }
        }
    }
}
