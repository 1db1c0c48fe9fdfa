// Stand-in for Crosstales File Browser: each dialog prints its title and filters and takes its answer from the console (paths separated by |, empty = cancel).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Crosstales.Common.Util
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

namespace Crosstales.FB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }

        public override string ToString()
        {
            return Name + ": " + string.Join(",", Extensions ?? new string[0]);
        }
    }

    public delegate void OpenFilesComplete(bool selected, string singleFile, string[] files);

    public delegate void SaveFileComplete(bool selected, string file);

    public class FileBrowser : Crosstales.Common.Util.Singleton<FileBrowser>
    {
        public event OpenFilesComplete OnOpenFilesComplete;
        public event SaveFileComplete OnSaveFileComplete;

        public string CurrentOpenSingleFile { get; private set; } = "";
        public string[] CurrentOpenFiles { get; private set; } = new string[0];
        public string CurrentSaveFile { get; private set; } = "";

        private static ExtensionFilter[] Filters(string[] extensions)
        {
            return extensions == null || extensions.Length == 0 ? new ExtensionFilter[0] : new[] { new ExtensionFilter("Files", extensions) };
        }

        /// <summary>
        /// Unlike Crosstales File Browser, which opens a native dialog, this stub prints one
        /// console line with the dialog kind, title, filters, folder and default name, then builds
        /// its result from the typed answer, with each returned path made absolute by
        /// Path.GetFullPath.
        /// </summary>
        private static string[] Ask(string kind, string title, string directory, string defaultName, ExtensionFilter[] filters)
        {
            string line = "[" + kind + "] " + title;
            if (filters != null && filters.Length > 0)
            {
                line += " | filters: " + string.Join("; ", filters);
            }
            if (!string.IsNullOrEmpty(directory))
            {
                line += " | folder: " + directory;
            }
            if (!string.IsNullOrEmpty(defaultName))
            {
                line += " | name: " + defaultName;
            }
            line += " (answer: path[|path...], empty = cancel)";
            return Player.SplitPaths(Player.Answer(line)).Select(Path.GetFullPath).ToArray();
        }

        public string OpenSingleFile(string title, string directory, string defaultName, params string[] extensions)
        {
            return OpenSingleFile(title, directory, defaultName, Filters(extensions));
        }

        public string OpenSingleFile(string title, string directory, string defaultName, params ExtensionFilter[] extensions)
        {
            string[] files = OpenFiles(title, directory, defaultName, false, extensions);
            return files.Length > 0 ? files[0] : "";
        }

        public string[] OpenFiles(string title, string directory, string defaultName, bool multiselect, params ExtensionFilter[] extensions)
        {
            string[] files = Ask(multiselect ? "OpenFiles" : "OpenSingleFile", title, directory, defaultName, extensions);
            CurrentOpenFiles = multiselect ? files : files.Take(1).ToArray();
            CurrentOpenSingleFile = CurrentOpenFiles.FirstOrDefault() ?? "";
            return CurrentOpenFiles;
        }

        public string OpenSingleFolder(string title, string directory = "")
        {
            string[] folders = Ask("OpenSingleFolder", title, directory, null, null);
            return folders.Length > 0 ? folders[0] : "";
        }

        public string SaveFile(string title, string directory, string defaultName, params ExtensionFilter[] extensions)
        {
            string file = Ask("SaveFile", title, directory, defaultName, extensions).FirstOrDefault() ?? "";
            if (file.Length > 0 && Directory.Exists(file) && !string.IsNullOrEmpty(defaultName))
            {
                file = Path.Combine(file, defaultName);
            }
            string extension = extensions?.SelectMany(f => f.Extensions ?? new string[0]).FirstOrDefault(e => e != "*");
            if (file.Length > 0 && !string.IsNullOrEmpty(extension) && !Path.HasExtension(file))
            {
                file += "." + extension;
            }
            CurrentSaveFile = file;
            return file;
        }

        // the answer is taken now; the completion event comes on the main thread in the next frame
        public void OpenFilesAsync(string title, string directory, string defaultName, bool multiselect, params ExtensionFilter[] extensions)
        {
            string[] files = OpenFiles(title, directory, defaultName, multiselect, extensions);
            string single = CurrentOpenSingleFile;
            Player.Post(() => OnOpenFilesComplete?.Invoke(files.Length > 0, single, files));
        }

        public void OpenSingleFileAsync(string title, string directory, string defaultName, params ExtensionFilter[] extensions)
        {
            OpenFilesAsync(title, directory, defaultName, false, extensions);
        }

        public void SaveFileAsync(string title, string directory, string defaultName, params string[] extensions)
        {
            SaveFileAsync(title, directory, defaultName, Filters(extensions));
        }

        public void SaveFileAsync(string title, string directory, string defaultName, params ExtensionFilter[] extensions)
        {
            string file = SaveFile(title, directory, defaultName, extensions);
            Player.Post(() => OnSaveFileComplete?.Invoke(file.Length > 0, file));
        }
    }
}
