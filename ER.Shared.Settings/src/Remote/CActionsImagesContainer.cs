/*
 * Carries the Images folder contents of disclaimer actions as bytes, keyed by action ID.
 * LoadFromDisk clears the map and fills it from each insert-disclaimer action's folder;
 * StoreToDisk writes each entry back into the folder of the action with that ID. Both dispatch
 * actions to registered handlers taking CRuleActionInsertDisclaimer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;

using ER.Shared.Settings.Actions;
using ER.Shared.Common;
using C2Common.Multimethods;

namespace ER.Shared.Settings.Remote
{
	[Serializable]
	public class CActionsImagesContainer :
		Dictionary<string, CActionImagesList>
	{
		public CActionsImagesContainer() : base()
		{
			CommonInit();
		}

		/// <summary>
		/// Dictionary serializes only its own entries, so the handler registrations are rebuilt
		/// here after deserialization.
		/// </summary>
		public CActionsImagesContainer(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			CommonInit();
		}

		private void CommonInit()
		{
			m_methodsLoad.Add(new CMethodPtr<CRuleActionInsertDisclaimer, IRuleActionDesc>(LoadFromDisk));
			m_methodsStore.Add(new CMethodPtr<CRuleActionInsertDisclaimer, IRuleActionDesc>(StoreToDisk));
		}

		public void LoadFromDisk(CRuleDescContainer rulesContainer)
		{
			Clear();

			foreach (CRuleDesc ruleDesc in rulesContainer)
			{
				foreach (IRuleActionDesc action in ruleDesc.Actions)
				{
					m_methodsLoad.Invoke(action);
				}
			}
		}

		public void StoreToDisk(CRuleDescContainer rulesContainer)
		{
			foreach (KeyValuePair<string, CActionImagesList> pair in this)
			{
				string strActionID = pair.Key;
				IRuleActionDesc action = FindAction(rulesContainer, strActionID);
				// Entries whose ID matches no action in any rule are skipped; FindAction returns
				// the action from the first rule whose Actions.Find succeeds.
				if (action != null)
				{
					// Must be set before Invoke, since the store handler reads its image list from
					// this field rather than a parameter.
					m_currentStoredImagesList = pair.Value;
					m_methodsStore.Invoke(action);
				}
			}
		}

		protected IRuleActionDesc FindAction(CRuleDescContainer rulesContainer, string strActionID)
		{
			foreach (CRuleDesc ruleDesc in rulesContainer)
			{
				CRuleActionsContainer actions = ruleDesc.Actions;

				IRuleActionDesc action = actions.Find(strActionID);
				if (action != null)
					return action;
			}

			return null;
		}

		protected CActionImagesList			m_currentStoredImagesList;
		protected CMethodsContainer<IRuleActionDesc>	m_methodsLoad	= new CMethodsContainer<IRuleActionDesc>();
		protected CMethodsContainer<IRuleActionDesc>	m_methodsStore	= new CMethodsContainer<IRuleActionDesc>();

		protected void LoadFromDisk(CRuleActionInsertDisclaimer action)
		{
			string strRuleImagesFolder = action.DataDirPath;
			string strRuleAllImagesPath = Path.Combine(strRuleImagesFolder, CDisclaimerTemplateHtmlImagesHarvester.ImagesFolderName);
			// Throws if the folder is missing; an empty folder adds no entry, and Add throws if
			// this action ID already has an entry.
			string[] files = Directory.GetFiles(strRuleAllImagesPath);
			if (files.Length < 1)
				return;

			CActionImagesList list = new CActionImagesList();
			foreach (string strFilePath in files)
			{
				byte[] bytes = null;
				using (FileStream stream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
				{
					bytes = new byte[stream.Length];
					stream.Read(bytes, 0, bytes.Length);
				}
				string strFileName = Path.GetFileName(strFilePath);

				list.Add(new CActionImageDesc(strFileName, bytes));
			}
			Add(action.ID, list);
		}

		protected void StoreToDisk(CRuleActionInsertDisclaimer action)
		{
			string strRuleImagesFolder = action.DataDirPath;
			string strRuleAllImagesPath = Path.Combine(strRuleImagesFolder, CDisclaimerTemplateHtmlImagesHarvester.ImagesFolderName);
			// Full path of the images folder with exactly one trailing separator, so the prefix
			// test below cannot accept a sibling folder such as ImagesOld.
			string strImagesFullPath = Path.GetFullPath(strRuleAllImagesPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			
			foreach (CActionImageDesc desc in m_currentStoredImagesList)
			{
				if (String.IsNullOrEmpty(desc.FileName))
					continue;

				// Names that resolve outside the folder, such as "..\a.png" or a rooted path, are
				// skipped; FileMode.Create overwrites an existing file, and files on disk that are
				// not in the list are left alone.
				string strImageFilePath = Path.Combine(strRuleAllImagesPath, desc.FileName);
				if (!Path.GetFullPath(strImageFilePath).StartsWith(strImagesFullPath, StringComparison.OrdinalIgnoreCase))
					continue;

				using (FileStream stream = new FileStream(strImageFilePath, FileMode.Create))
				{
					stream.Write(desc.ImageBytes, 0, desc.ImageBytes.Length);
				}
			}
		}
	}
}
