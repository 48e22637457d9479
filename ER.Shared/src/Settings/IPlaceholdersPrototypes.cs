/*
 * Named, enumerable set of placeholder descriptions that can nest sub-containers and look up a
 * placeholder by name.
 */
using ER.Shared.Common;
using System.Collections.Generic;

namespace ER.Shared.Settings
{
    public interface IPlaceholdersPrototypes : IEnumerable<IPlaceholderDesc>
    {
        string Name { get; }
        IEnumerable<IPlaceholdersPrototypes> SubContainers { get; }
        IPlaceholderDesc FindPlaceholderByName(string strName);
    }
}
