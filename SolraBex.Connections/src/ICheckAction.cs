using System.Threading;
using System.Threading.Tasks;

namespace SolraBex.Connections
{
   /// <summary>
   /// Interface for checking connection of given type
   /// </summary>
   /// <typeparam name="ConnectionType">Connection type to be checked</typeparam>
   public interface ICheckAction<ConnectionType>
   {
      /// <summary>
      /// Checks connection of given type asynchronously
      /// </summary>
      /// <param name="model">Connection model to be checked</param>
      /// <param name="cancellationToken">Cancelation token</param>
      /// <returns>Task</returns>
      Task CheckAsync(ConnectionType model, CancellationToken cancellationToken);
   }
}
