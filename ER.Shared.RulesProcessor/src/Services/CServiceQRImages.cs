/*
 * Keeps QR code images as PNG files in a per-product folder under the user's application data,
 * indexed by the text each image encodes. The index maps text to CQRItemContainer. Create loads it
 * from QRContainer.dat, and each added image causes the whole index to be rewritten. Create must
 * run before AddQRItem or GetQRItem because it sets both paths. Public access is serialized
 * through m_syncRoot, and image files older than 24 hours are deleted at most once per 24 hours,
 * with clean-up triggered from Create and GetQRItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Services
{
    public class CServiceQRImages : IService
    {
        #region Members
        /// <summary>
        /// Serves both as the maximum age of an image file and as the minimum gap between two
        /// clean-up passes.
        /// </summary>
        private const int DELETE_TIME_INTERVAL = 24; // in hours

        private string m_strDataFilePath;
        private string m_strQRConteinerFilePath;
        private object m_syncRoot = new object();
        /// <summary>
        /// Starts at DateTime.MinValue, so the first RemoveImagesIfDue call always runs a clean-up.
        /// </summary>
        private DateTime m_lastDeleteTime = new DateTime();
        private Dictionary<string, CQRItemContainer> m_qrImages = new Dictionary<string, CQRItemContainer>();
        private IServicesContainer m_parentContainer;
        #endregion

        #region Construction
        public CServiceQRImages()
        {
        }
        #endregion

        #region Operations
        private void RemoveImagesIfDue()
        {
            // For example, if the last pass ran 10 hours ago this returns, while a pass 24 or more
            // hours ago lets clean-up run.
            if ((DateTime.Now - m_lastDeleteTime).TotalHours < DELETE_TIME_INTERVAL)
                return;
            
            RemoveImages(DELETE_TIME_INTERVAL);
        }

        private void RemoveImages(int timeInterval)
        {
            // Keys are copied to an array first because entries are removed inside the loop, and
            // removing from a dictionary while enumerating its Keys would throw.
            string[] keys = new string[m_qrImages.Count];
            m_qrImages.Keys.CopyTo(keys, 0);
            foreach (string conteinerKey in keys)
            {
                CQRItemContainer conteiner = m_qrImages[conteinerKey];
                // An entry whose file is already gone is dropped from the index without any age
                // check.
                if (!File.Exists(conteiner.ImagePath))
                {
                    m_qrImages.Remove(conteinerKey);
                    continue;
                }
                FileInfo file = new FileInfo(conteiner.ImagePath);
                // Age is measured from now. The absolute value also treats files with creation
                // times in the future as old.
                TimeSpan span = DateTime.Now - file.CreationTime;
                // With the 24-hour interval, a file created 30 hours ago gives 30 > 24 and is
                // deleted along with its entry, while one created 20 hours ago stays.
                if (Math.Abs(span.TotalHours) > timeInterval)
                {
                    file.Delete();
                    m_qrImages.Remove(conteinerKey);
                }
            }
            // Only the in-memory index changes here; removals reach QRContainer.dat when StoreData
            // next runs from AddQRItem.
            m_lastDeleteTime = DateTime.Now;
        }

        private void LoadData ()
        {
            if (File.Exists(m_strQRConteinerFilePath))
            {
                FileStream fileStream = null;
                try
                {
                    fileStream = new FileStream(m_strQRConteinerFilePath, FileMode.Open, FileAccess.ReadWrite);

                    // Load it:
                    if (fileStream.Length > 0)
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        // Fragment conformance is needed because the file holds two top-level
                        // elements, a version object followed by the dictionary, as StoreData
                        // writes them.
                        settings.ConformanceLevel = ConformanceLevel.Fragment;
                        // DTDs are rejected, and with no resolver no external resources are
                        // fetched while reading.
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;
                        using (XmlReader reader = XmlReader.Create(fileStream, settings))
                        {
                            // The version object is read only to move the reader past it; its
                            // value is not checked.
                            new DataContractSerializer(typeof(CSettingsVersion)).ReadObject(reader);
                            // If reading fails, the XmlException or SerializationException is
                            // swallowed below and the index keeps its previous contents, which
                            // start out empty.
                            m_qrImages = new DataContractSerializer(typeof(Dictionary<string, CQRItemContainer>)).ReadObject(reader) as Dictionary<string, CQRItemContainer>;
                        }
                    }
                }
                catch (XmlException)
                {
                    // Data stored in an unreadable format is not used.
                }
                catch (SerializationException)
                {
                    // Data stored in an unreadable format is not used.
                }
                finally
                {
                    if (fileStream != null)
                        fileStream.Close();
                }
            }
        }

        private void StoreData()
        {
            // Create the file if nessesary:
            FileStream fileStream = null;
            try
            {
                // FileMode.Create truncates any existing file, so each call rewrites the whole
                // index.
                fileStream = new FileStream(m_strQRConteinerFilePath, FileMode.Create, FileAccess.ReadWrite);

                // Save it:
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.ConformanceLevel = ConformanceLevel.Fragment;
                    settings.CloseOutput = false;
                    using (XmlWriter writer = XmlWriter.Create(fileStream, settings))
                    {
                        // Save version:
                        CSettingsVersion version = new CSettingsVersion(1);
                        new DataContractSerializer(typeof(CSettingsVersion)).WriteObject(writer, version);
                        new DataContractSerializer(typeof(Dictionary<string, CQRItemContainer>)).WriteObject(writer, m_qrImages);
                    }
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        public CQRItemContainer AddQRItem(string text, Image image)
        {
            lock (m_syncRoot)
            {
                // An entry whose image file is still there is returned as it is, so its file does
                // not drop out of the index; otherwise a new GUID names a new file.
                if (m_qrImages.ContainsKey(text) && File.Exists(m_qrImages[text].ImagePath))
                    return m_qrImages[text];

                // A new GUID gives each saved image its own file name inside the data folder, with
                // ".png" appended below.
                string strFile = "qrCode- " + Guid.NewGuid();
                string strPath = String.Empty;
                string ext = ".png";
                try
                {
                    string fileName = strFile + ext;
                    strPath = Path.Combine(m_strDataFilePath, fileName);
                    image.Save(strPath);

                    CQRItemContainer conteiner = new CQRItemContainer();
                    conteiner.Text = text;
                    conteiner.ImagePath = strPath;
                    conteiner.CreationTime = DateTime.Now;

                    m_qrImages[text] = conteiner;
                    StoreData();

                    return conteiner;
                }
                catch (Exception ex)
                {
                    // A failure while saving the image or the index is rethrown with the intended
                    // file name and path, keeping the original exception as the inner one.
                    throw new Exception(String.Format("Failed to save image. File name: {0}.png, File path: {1}", strFile, strPath), ex);
                }
            }
        }

        public CQRItemContainer GetQRItem(string strText)
        {
            lock (m_syncRoot)
            {
                // Clean-up runs before the lookup, so an image older than 24 hours may be deleted
                // here and then reported as absent.
                RemoveImagesIfDue();

                if (!m_qrImages.ContainsKey(strText))
                    return null;

                CQRItemContainer conteiner = m_qrImages[strText];
                // An entry whose file has vanished yields null but stays in the index until the
                // next clean-up or the next AddQRItem for the same text.
                if (!File.Exists(conteiner.ImagePath))
                    return null;

                return conteiner;
            }
        }
        #endregion

        #region IService interface implementation
        // IService interface implementation
        public void Create(IServicesContainer parentContainer)
        {
            m_parentContainer = parentContainer;
            if (m_parentContainer == null)
                throw new Exception("Error in CServiceQRImages ctor. Parent container not provided.");

            // Throws if the container or the common config service is missing. That service's
            // ProductName names the data folder.
            IServiceCommonConfig common = m_parentContainer.FindService<IServiceCommonConfig>();
            if (common == null)
                throw new Exception("Error in CServiceQRImages ctor. Common config service not found.");

            string strCommonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string strRootDataPath = Path.Combine(strCommonApplicationData, common.ProductName);
            strRootDataPath = Path.Combine(strRootDataPath, "QRCodeImage");

            // Validate directory:
            if (!Directory.Exists(strRootDataPath))
            {
                try
                {
                    Directory.CreateDirectory(strRootDataPath);
                }
                catch (Exception ex)
                {
                    throw new Exception(String.Format("Failed to create directory '{0}'.", strRootDataPath), ex);
                }
            }

            m_strDataFilePath = strRootDataPath;
            m_strQRConteinerFilePath = Path.Combine(m_strDataFilePath, "QRContainer.dat");
            // Loading comes before clean-up so that files already listed in the index are checked
            // and aged out at start-up.
            LoadData();
            RemoveImagesIfDue();
        }

        public void Reset()
        {
        }

        public bool KillAfterSettingsChange
        {
            get { return false; }
        }
        #endregion
    }
}
