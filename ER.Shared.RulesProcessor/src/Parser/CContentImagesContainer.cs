/*
 * Collects content-attachment descriptions for the images of inserted disclaimers, and can derive
 * a content ID not yet used by any collected item.
 */
using System;
using System.Collections.Generic;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Parser
{
	public class CContentImagesContainer
	{
		public CContentImagesContainer()
		{
		}

		public void Add(CContentAttachmentDesc desc)
		{
			m_listImages.Add(desc);
		}

		public void AddItems(IEnumerable<CContentAttachmentDesc> container)
		{
			foreach (var item in container)
			{
				m_listImages.Add(item);
			}
		}

		/// <summary>
		/// Returns the internal list itself, not a copy, so items added later show through.
		/// </summary>
		public IEnumerable<CContentAttachmentDesc> GetAllItems()
		{
			return m_listImages;
		}

		/// <summary>
		/// Retries with a random number between the name and the extension until no item matches
		/// case-insensitively. For example, a taken "logo.png" becomes "logo12345.png". The
		/// returned ID is not added here, so the caller must Add the item for later calls to see
		/// it.
		/// </summary>
		public string MakeContentIdUnique(string strContentId)
		{
			string imageName = System.IO.Path.GetFileNameWithoutExtension(strContentId);
			string imageExt = System.IO.Path.GetExtension(strContentId);

			string uniqueContextId = strContentId;

			for (; HasContentID(uniqueContextId); )
			{
				long unique = m_randomizer.Next();
				uniqueContextId = imageName + unique.ToString() + imageExt;
			}

			return uniqueContextId;
		}

		private bool HasContentID(string strContentID)
		{
			foreach (var item in m_listImages)
			{
				if (String.Compare(item.ContentID, strContentID, true) == 0)
				{
					return true;
				}
			}

			return false;
		}

		private List<CContentAttachmentDesc> m_listImages = new List<CContentAttachmentDesc>();
		private Random m_randomizer = new Random();
	}
}
