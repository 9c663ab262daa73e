using System;

namespace BriroNix
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Es.Common.EsApplication.Run<MainForm>();
        }
    }
}
