using System;
using System.Reflection;
using System.IO;

namespace UpdateApplication
{
   internal class Program
   {
      private static void Main(string[] args)
      {
         if (args == null || args.Length < 1)
         {
            return;
         }

         // Resolved from the launcher's folder, not the working directory, so the library is found
         // wherever the launcher starts.
         string assemblyPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EsApplication.dll");
         Assembly assembly = Assembly.LoadFile(assemblyPath);

         Type type = assembly.GetType("Es.Common.Update.Updater");
         object instance = assembly.CreateInstance(type.FullName);
         MethodInfo method = instance.GetType().GetMethod("Update");

         // Only the first argument reaches Update; any others are ignored.
         method.Invoke(instance, new object[] { args[0] });
      }
   }
}
