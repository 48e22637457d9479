/*
 * Finds an Exchange type library assembly in a given folder and creates objects from it through
 * this project's interfaces. The constructor checks three candidate DLL files in a fixed order and
 * stores the path of the first one found. Activate maps the requested interface to a concrete type
 * name, loads the assembly from the stored path, and calls the constructor that matches the
 * supplied arguments. The AssemblyPath setter can replace the stored path after construction,
 * which changes the file that later Activate calls load.
 */
using System;
using System.IO;
using ER.Shared.ExchangeServerProvider.Interfaces;
using System.Reflection;

namespace ER.Shared.ExchangeServerProvider
{
    public class TypeActivator
    {
        #region Data Members

        /// <summary>
        /// Full path of the chosen library file, set by the constructor or through AssemblyPath.
        /// </summary>
        private string m_assemblyPath;

        #endregion

        #region Properties

        public string AssemblyPath
        {
            get
            {
                return m_assemblyPath;
            }
            set
            {
                m_assemblyPath = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A missing folder throws at once. Otherwise the first existing file wins, so a folder
        /// holding both the 2007 and 2013 libraries uses the 2007 one. A folder holding none of the
        /// three throws.
        /// </summary>
        public TypeActivator(string strAssemblyFolder)
        {
            if (!Directory.Exists(strAssemblyFolder))
            {
                throw new Exception
                    (string.Format("Directory {0} doesn't exist", strAssemblyFolder));
            }
            string strLib2007Assembly = Path.Combine(strAssemblyFolder, @"ER.Shared.TypeLib2007.dll");
            if (File.Exists(strLib2007Assembly))
            {
                m_assemblyPath = strLib2007Assembly;
                return;
            }
            string strLib2013Assembly = Path.Combine(strAssemblyFolder, @"ER.Shared.TypeLib2013.dll");
            if (File.Exists(strLib2013Assembly))
            {
                m_assemblyPath = strLib2013Assembly;
                return;
            }
            string strLibDesktopAssembly = Path.Combine(strAssemblyFolder, @"ER.Shared.TypeLibDesktop.dll");
            if (File.Exists(strLibDesktopAssembly))
            {
                m_assemblyPath = strLibDesktopAssembly;
                return;
            }
            throw new Exception("Exchange type library not found");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The result is cast with as, so an object that does not implement T comes back as null
        /// instead of raising an exception. If the mapped name is absent from the assembly, GetType
        /// returns null and CreateInstance throws.
        /// </summary>
        public T Activate<T>(params object[] constructorParams) where T : class
        {
            Type type = typeof(T);
            if (!ValidateParams(type, constructorParams))
            {
                throw new Exception("Invalid params");
            }
            string typeName = GetTypeName(type);
            Assembly assembly = Assembly.LoadFrom(m_assemblyPath);
            return Activator.CreateInstance(assembly.GetType(typeName), constructorParams) as T;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only these two interfaces have mappings, and any other type argument throws. Both names
        /// are the same whichever library file was chosen, so every candidate DLL must define them.
        /// </summary>
        private string GetTypeName(Type interfaceType)
        {
            if (interfaceType == typeof(IAgentAsyncContextWrapper))
            {
                return @"ER.Shared.TypeLib.AgentAsyncContextWrapper";
            }

            if (interfaceType == typeof(Interfaces.IMessageBlocker))
            {
                return @"ER.Shared.TypeLib.MessageBlocker";
            }
            throw new Exception(string.Format("Type name not found for interface: {0}", interfaceType.FullName));
        }

        private bool ValidateParams(Type type, object[] constructorParams)
        {
            return true;
        }

        #endregion
    }
}
