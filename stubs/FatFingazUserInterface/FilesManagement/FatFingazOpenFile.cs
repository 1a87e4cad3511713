// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System;
using System.IO;
using FatFingazUserInterface.ListSelection;

namespace FatFingazUserInterface.FilesManagement
{
    /// <summary>
    /// Lets the rider tap one of the files of a folder that match a filter.
    /// </summary>
    public class FatFingazOpenFile
    {
        public FatFingazOpenFile()
        {
            SelectedFile = String.Empty;
        }

        public string FolderPath { get; set; }

        /// <summary>
        /// Pattern of the files listed, like "*.gpx".
        /// </summary>
        public string FileFilter { get; set; }

        /// <summary>
        /// Full path of the file tapped, String.Empty when the list was left without a choice.
        /// </summary>
        public string SelectedFile { get; private set; }

        public void ShowDialog()
        {
            string[] files = Directory.GetFiles(FolderPath, FileFilter);
            Array.Sort(files);
            string[] names = new string[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                names[i] = Path.GetFileName(files[i]);
            }

            using (ListSelectionDialog list = new ListSelectionDialog(names))
            {
                int index = list.GetSelectedIndex();
                SelectedFile = index < 0 ? String.Empty : files[index];
            }
        }
    }
}
