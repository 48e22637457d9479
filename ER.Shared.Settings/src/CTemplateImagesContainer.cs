/*
 * Stores images as raw bytes with a file name and two folder names, and writes a whole set of them
 * to disk in one call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ER.Shared.Settings
{
    [Serializable]
    public class CTemplateImage
    {
        public CTemplateImage(byte[] imageBytes, string name, string ruleDirName, string secondDirName)
        {
            this.ImageBytes = imageBytes;
            this.Name = name;
            this.RuleDirName = ruleDirName;
            this.SecondDirName = secondDirName;
        }

        public byte[] ImageBytes
        {
            get; set;
        }

        public string Name
        {
            get; set;
        }

        public string RuleDirName
        {
            get; set;
        }

        public string SecondDirName
        {
            get; set;
        }
    }

    [Serializable]
    public class CTemplateImagesContainer : List<CTemplateImage>
    {
        /// <summary>
        /// Any existing folder at path is first deleted with all its contents. Each image goes to
        /// path\RuleDirName\SecondDirName\Images\Name; for example path out with R1, Html and
        /// logo.png gives out\R1\Html\Images\logo.png. FileMode.Create overwrites, so of two images
        /// with the same three names the later one wins. ImageBytes must not be null.
        /// </summary>
        public void SaveImagesInFolder(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
                Directory.CreateDirectory(path);
            }
            else
            {
                Directory.CreateDirectory(path);
            }

            foreach (CTemplateImage image in this)
            {
                string formatType = Path.Combine(image.RuleDirName, image.SecondDirName);
                var imagesDirectory = Path.Combine(path, string.Format("{0}\\Images", formatType));

                if (!Directory.Exists(imagesDirectory))
                {
                    Directory.CreateDirectory(imagesDirectory);
                }

                var imagePath = Path.Combine(imagesDirectory, image.Name);

                using (var st = new FileStream(imagePath, FileMode.Create))
                {
                    st.Write(image.ImageBytes, 0, image.ImageBytes.Length);
                }
            }
        }

        /// <summary>
        /// Compares only the file name, ignoring case and both folder names, so a name stored under
        /// any folder counts.
        /// </summary>
        public bool ImageExists(string strFilename)
        {
            foreach (CTemplateImage image in this)
            {
                if (string.Compare(image.Name, strFilename, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
