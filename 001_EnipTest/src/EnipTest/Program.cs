/*
 * Main attaches an AssemblyResolve handler before any library code runs. When the runtime cannot
 * find an assembly whose name contains one of three fixed substrings, the handler inflates the
 * matching Deflate-compressed embedded resource and loads the assembly from those bytes. Any other
 * name returns null, so normal resolution failure continues.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Es.Common;
using System.IO;
using System.IO.Compression;
using EnipTest.Properties;

namespace EnipTest
{
	static class Program
	{

        private static Assembly AppDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            int bufferSize = 1024 * 1024;
            byte[] resb = null;

            if (args.Name.IndexOf("EsApplication") >= 0)
            {
                resb = Resources.EsApplication;
            }
            else if (args.Name.IndexOf("TeeChart.Lite") >= 0)
            {
                resb = Resources.TeeChart_Lite;
            }
            else if (args.Name.IndexOf("Mono.Cecil") >= 0)
            {
                resb = Resources.Mono_Cecil;
            }
            else
            {
                // Returning null tells the runtime this handler has no assembly for the request.
                return null;
            }

            using (MemoryStream ms = new MemoryStream(resb))
            using (DeflateStream zipStream = new DeflateStream(ms, CompressionMode.Decompress))
            using (BinaryReader buffStream = new BinaryReader(zipStream))
            {
                // ReadBytes returns at most 1,048,576 inflated bytes, and fewer if the stream ends
                // first.
                byte[] assemblyData = buffStream.ReadBytes(bufferSize);
                Assembly asm = Assembly.Load(assemblyData);
                return asm;
            }
        }

        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
		static void Main()
		{
			// The library calls sit in the separate start method, so the handler is subscribed
			// before the runtime needs those assemblies to compile start.
			AppDomain.CurrentDomain.AssemblyResolve += AppDomain_AssemblyResolve;
			start();
		}

		private static void start()
		{
            EsApplication.UseUpdateService("eniptest", "");
            EsApplication.Run<MainForm>();
		}
    }
}
