using System;
using System.Linq;
using System.Reflection;

namespace SettingsConverter.Common
{
    /// <summary>
    /// Old settings name the assemblies they were written by with the version of that time; such
    /// a name is resolved to the loaded assembly of the same simple name.
    /// </summary>
    public class CAssemblyResolver
    {
        static CAssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string strName = new AssemblyName(args.Name).Name;
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == strName);
        }
    }
}
