using System.Collections;
using System.Collections.Generic;


namespace ER.Shared.RulesProcessor
{
	/// <summary>
	/// Enumeration order follows the zero-based indexer, from 0 to Count - 1.
	/// </summary>
	public interface IProcessedAttachmentsCollection : IEnumerable<IProcessedAttachment>
	{

		/// <summary>
		/// Number of elements in the collection
		/// </summary>
		int Count
		{
			get;
		}

		/// <summary>
		/// zero-based index of the attachment in the collection
		/// </summary>
		IProcessedAttachment this[int index]
		{
			get;
		}
		

		/// <summary>
		/// adds an attachment to the collection
		/// </summary>
		void Add(IProcessedAttachment attachment);

		/// <summary>
		/// adds an attachment to the collection
		/// </summary>
		void Add(string filename, string path, bool saved, bool removed);
	}
}
