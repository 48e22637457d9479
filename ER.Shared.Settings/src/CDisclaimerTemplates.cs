/*
 * Holds disclaimer templates in three formats, RTF, plain text and HTML. Each side is stored as a
 * description with a visibility flag and a dirty indicator. The sides are grouped into top and
 * bottom containers, plus left and right for HTML, and each container's DirtyIndicator setter
 * shares one indicator with every side. CopyFrom on a container copies side by side through the
 * setters, so the target is marked dirty. The harvester takes HTML templates and a rule's images
 * folder. Proceed copies each image referenced by a src attribute into that folder, rewrites the
 * reference to Images\name, then deletes every file in the folder whose name none of the collected
 * paths carries.
 */
using System;
using System.Xml.Serialization;
using ER.Shared.Common;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using C2Common;

namespace ER.Shared.Settings
{
	#region CDisclaimerTemplateDescRtf class

	[Serializable]
	public class CDisclaimerTemplateDescRtf : IDirtyIndicatorHost
	{
		public void CopyFrom(CDisclaimerTemplateDescRtf other)
		{
			TemplateText = other.TemplateText;
			Visible = other.Visible;
		}

		public string TemplateText
		{
			get { return this.m_strTemplateText; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				this.m_strTemplateText = value; 
			}
		}

		public bool Visible
		{
			get	{ return m_bVisible; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				m_bVisible = value; 
			}
		}

		#region IDirtyIndicatorHost Members

		/// <summary>
		/// Not serialized; the setters skip marking while it is null.
		/// </summary>
		[NonSerialized]
		protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set { this.m_dirtyIndicator = value; }
		}

		#endregion

		#region Private members

		private bool m_bVisible = true;
		private string m_strTemplateText;

		#endregion
	}

	#endregion

	#region CDisclaimerTemplateDescText class

	[Serializable]
	public class CDisclaimerTemplateDescText : IDirtyIndicatorHost
	{
		public void CopyFrom(CDisclaimerTemplateDescText other)
		{
			MarkupTemplateText = other.MarkupTemplateText;
			ParserReadyTemplateText = other.ParserReadyTemplateText;
			Visible = other.Visible;
		}

		public string MarkupTemplateText
		{
			get { return this.m_strMarkupTemplateText; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				this.m_strMarkupTemplateText = value; 
			}
		}

		public string ParserReadyTemplateText
		{
			get { return this.m_strParserReadyTemplateText; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				this.m_strParserReadyTemplateText = value; 
			}
		}

		public bool Visible
		{
			get	{ return m_bVisible; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				m_bVisible = value; 
			}
		}

		#region IDirtyIndicatorHost Members

		[NonSerialized]
		protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set { this.m_dirtyIndicator = value; }
		}

		#endregion

		#region Private members

		private bool m_bVisible = true;
		private string m_strMarkupTemplateText;
		private string m_strParserReadyTemplateText;

		#endregion
	}

	#endregion

	#region CDisclaimerTemplateDescHtml class

	[Serializable]
	public class CDisclaimerTemplateDescHtml : IDirtyIndicatorHost
	{
		public void CopyFrom(CDisclaimerTemplateDescHtml other)
		{
			TemplateText = other.TemplateText;
			Visible = other.Visible;
			TemplateFilePath = other.TemplateFilePath;
		}

		public string TemplateText
		{
			get { return this.m_strTemplateText; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				this.m_strTemplateText = value; 
			}
		}

		public bool Visible
		{
			get	{ return m_bVisible; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				m_bVisible = value; 
			}
		}

		#region IDirtyIndicatorHost Members

		[NonSerialized]
		protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set { this.m_dirtyIndicator = value; }
		}

		/// <summary>
		/// Excluded from serialization and from dirty tracking; the harvester uses it only as the
		/// base directory for resolving relative image paths. CopyFrom still copies it.
		/// </summary>
		[NonSerialized]
		private string m_strTemplateFilePath = string.Empty;

		public string TemplateFilePath
		{
			get { return this.m_strTemplateFilePath; }
			set { this.m_strTemplateFilePath = value; }
		}

		#endregion

		#region Private members

		private bool m_bVisible = true;
		private string m_strTemplateText;

		#endregion
	}

	#endregion

	#region CDisclaimerTemplateHtmlImagesHarvester class

	public class CDisclaimerTemplateHtmlImagesHarvester
	{
		/// <summary>
		/// Folder name under a rule's data directory, also used as the prefix written into
		/// rewritten template references.
		/// </summary>
		public static string ImagesFolderName
		{ get { return "Images"; } }

		/// <summary>
		/// This is the folder images are copied into and pruned from; it must exist when Proceed
		/// runs, since Directory.GetFiles throws otherwise.
		/// </summary>
		public CDisclaimerTemplateHtmlImagesHarvester(string strRuleImagesFolderPath)
		{
			m_strImagesTargetFolderPath = strRuleImagesFolderPath;
		}

		public void AddTemplate(CDisclaimerTemplateDescHtml item)
		{
			m_listTemplates.Add(item);
		}

		/// <summary>
		/// Call after all templates are added: the pruning pass keeps only names gathered from the
		/// templates processed, so images of a template added later would be deleted.
		/// </summary>
		public void Proceed()
		{
			foreach (CDisclaimerTemplateDescHtml itemTemplate in m_listTemplates)
			{
				// Templates with null text are skipped, so images only they referenced are not
				// listed and get deleted below.
				if (itemTemplate.TemplateText != null)
				{
					string strNewPathTemplateText = itemTemplate.TemplateText;
					List<string> resultingImagesList = CopyImageToRuleFolder(ref strNewPathTemplateText, m_strImagesTargetFolderPath, itemTemplate.TemplateFilePath);
					m_copiedImagesPaths.AddRange(resultingImagesList);

					itemTemplate.TemplateText = strNewPathTemplateText;
					// Assigning TemplateText above marks the indicator dirty; this clears it so
					// the path rewrite alone does not flag the template. When a container shared
					// its indicator with its sides, it is that shared flag that is cleared.
					itemTemplate.DirtyIndicator.IsDirty = false;
				}
			}

			string[] locatedFiles = Directory.GetFiles(m_strImagesTargetFolderPath);
			foreach (string strFilePathToRemove in locatedFiles)
			{
				// Every path here is in the images folder, so files are matched by name ignoring case:
				// a file listed with different casing or separators from the path built here is kept.
				// GetFiles returns full paths, and Combine with a rooted second part keeps just that part.
				if (!m_copiedImagesPaths.Exists(p => string.Equals(Path.GetFileName(p), Path.GetFileName(strFilePathToRemove), StringComparison.OrdinalIgnoreCase)))
					File.Delete(Path.Combine(m_strImagesTargetFolderPath, strFilePathToRemove));
			}
		}

		/// <summary>
		/// Returns the target path for each src value found, in order, and rewrites templateText in
		/// place through the ref parameter. A target path is listed even when the source file is
		/// missing or the copy fails, which keeps a same-named file already in the folder from
		/// being pruned.
		/// </summary>
		private List<string> CopyImageToRuleFolder(ref string templateText, string imageFolderPath, string strTemplateFilePath)
		{
			List<string> filesList = new List<string>();
			
			// Html image attribute can be written as "src" or "SRC", so the match ignores case.
			Regex regex = new Regex("(?<=src\\s*=\\s*\")[^\"]*?(?=\")", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
			
			// Extract filePaths from template
			MatchCollection matchCollection = regex.Matches(templateText);
			if(matchCollection == null)
				return filesList;

			foreach (Match match in matchCollection)
			{
				string strImagePath = match.Value;
				string strResolvedPath = strImagePath;
				if(strResolvedPath.StartsWith("file:///"))
				{
					 Uri uri = new Uri(strResolvedPath);
					 strResolvedPath = uri.LocalPath;
				}
				
				// try to locate absolute address if relative path was obtained
				if (!System.IO.Path.IsPathRooted(strResolvedPath) && !String.IsNullOrEmpty(strTemplateFilePath))
				{
					string strPrevDirPath = System.IO.Path.GetDirectoryName(strTemplateFilePath);

					strResolvedPath = Path.Combine(strPrevDirPath, strResolvedPath);
				}

				// The short name comes from the raw src text, not the resolved path; GetFileName
				// treats both slash kinds as separators, so a file URI still gives logo.png.
				string imageShortFileName = Path.GetFileName(match.Value);
				string strTargetImageFilePath = Path.Combine(imageFolderPath, imageShortFileName);
				
				string strFinalImageShortFileName = imageShortFileName;

				if (File.Exists(strResolvedPath))
				{
					// When the image already sits at its target path, nothing is copied and only
					// the reference is rewritten.
					if (strResolvedPath != strTargetImageFilePath)
					{
						// seems there are already some images that have the same short name
						if (filesList.Contains(strTargetImageFilePath) || m_copiedImagesPaths.Contains(strTargetImageFilePath))
						{
							// Example: if Images\logo.png is already claimed in either list, this
							// tries logo1.png, logo2.png and so on, taking the first name with no
							// file on disk; the loop itself checks only the disk.
							for(int i = 1; ; ++i)
							{
								string strShortName = Path.GetFileNameWithoutExtension(imageShortFileName);
								string strShortNameNumbered = String.Format("{0}{1}", strShortName, i);
								strFinalImageShortFileName = String.Format("{0}{1}", strShortNameNumbered, Path.GetExtension(imageShortFileName));
								strTargetImageFilePath = Path.Combine(imageFolderPath, strFinalImageShortFileName);
						
								if (!File.Exists(strTargetImageFilePath))
									break;
							}
						}

						try
						{
							// Overwrites an existing target. String.Replace changes every
							// occurrence of the src text, so repeated references to one image all
							// point to the copy; if the copy throws, the empty catch leaves the
							// reference unchanged.
							File.Copy(strResolvedPath, strTargetImageFilePath, true);

							// Replace template's image reference
							templateText = templateText.Replace(strImagePath, string.Format("{0}\\{1}", ImagesFolderName, strFinalImageShortFileName));
						}
						catch
						{
						}
					}
					else
						// Replace template's image reference
						templateText = templateText.Replace(strImagePath, string.Format("{0}\\{1}", ImagesFolderName, strFinalImageShortFileName));
				}

				filesList.Add(strTargetImageFilePath);
			}

			return filesList;
		}

		private string m_strImagesTargetFolderPath;
		private List<CDisclaimerTemplateDescHtml>	m_listTemplates = new List<CDisclaimerTemplateDescHtml>();

		/// <summary>
		/// Target paths from all templates processed so far; used to detect name collisions across
		/// templates and to decide which files Proceed keeps.
		/// </summary>
		private List<string> m_copiedImagesPaths = new List<string>();
	}

	#endregion

	#region CDisclaimerTemplatesHtml class

	[Serializable]
	public class CDisclaimerTemplatesHtml : IDirtyIndicatorHost
	{
		public CDisclaimerTemplatesHtml Clone()
		{
			return CObjectCloner<CDisclaimerTemplatesHtml>.Proceed(this);
		}

		/// <summary>
		/// Each side's CopyFrom writes through the setters and so marks this object's side
		/// indicators dirty; TemplateFilePath is copied too.
		/// </summary>
		public void CopyFrom(CDisclaimerTemplatesHtml other)
		{
			this.Left.CopyFrom(other.Left);
			this.Top.CopyFrom(other.Top);
			this.Right.CopyFrom(other.Right);
			this.Bottom.CopyFrom(other.Bottom);
		}

		#region IDirtyIndicatorHost Members

		[NonSerialized]
		protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set 
			{ 
				this.m_dirtyIndicator = value; 
				Left.DirtyIndicator = value;
				Top.DirtyIndicator = value;
				Right.DirtyIndicator = value;
				Bottom.DirtyIndicator = value;
			}
		}

		#endregion

		/// <summary>
		/// Public fields, not properties: replacing a side after DirtyIndicator was assigned leaves
		/// the new side with its own indicator until DirtyIndicator is set again.
		/// </summary>
		public CDisclaimerTemplateDescHtml	Left = new CDisclaimerTemplateDescHtml();
		public CDisclaimerTemplateDescHtml	Top = new CDisclaimerTemplateDescHtml();
		public CDisclaimerTemplateDescHtml	Right = new CDisclaimerTemplateDescHtml();
		public CDisclaimerTemplateDescHtml	Bottom = new CDisclaimerTemplateDescHtml();
	}

	#endregion

	#region CDisclaimerTemplatesPureText class

	[Serializable]
	public class CDisclaimerTemplatesPureText : IDirtyIndicatorHost
	{
		public void CopyFrom(CDisclaimerTemplatesPureText other)
		{
			this.Top.CopyFrom(other.Top);
			this.Bottom.CopyFrom(other.Bottom);
		}

		#region IDirtyIndicatorHost Members

		[NonSerialized]
		protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set 
			{ 
				this.m_dirtyIndicator = value; 
				Top.DirtyIndicator = value;
				Bottom.DirtyIndicator = value;
			}
		}

		#endregion

		public CDisclaimerTemplateDescText	Top = new CDisclaimerTemplateDescText();
		public CDisclaimerTemplateDescText	Bottom = new CDisclaimerTemplateDescText();
	}

	#endregion

	#region CDisclaimerTemplatesRTF class

	[Serializable]
	public class CDisclaimerTemplatesRTF : IDirtyIndicatorHost
	{
		public void CopyFrom(CDisclaimerTemplatesRTF other)
		{
			this.Top.CopyFrom(other.Top);
			this.Bottom.CopyFrom(other.Bottom);
		}

		#region IDirtyIndicatorHost Members

		[NonSerialized]
		protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set 
			{ 
				this.m_dirtyIndicator = value; 
				Top.DirtyIndicator = value;
				Bottom.DirtyIndicator = value;
			}
		}

		#endregion

		public CDisclaimerTemplateDescRtf	Top = new CDisclaimerTemplateDescRtf();
		public CDisclaimerTemplateDescRtf	Bottom = new CDisclaimerTemplateDescRtf();
	}

	#endregion
}
