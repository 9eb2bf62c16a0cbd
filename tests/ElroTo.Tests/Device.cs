// A device stand-in made, plugged in and pulled out through stubs/device.py (FUSE mounts, so the
// tests run as root).
using System;
using System.Diagnostics;
using System.IO;

namespace ElroTo.Tests
{
    /// <summary>
    /// Wraps one device folder made by device.py "make" in the given model's layout. Plug mounts it
    /// at MountPoint, Pull unmounts it, and Dispose undoes both.
    /// </summary>
    sealed class Device : IDisposable
    {
        /// <summary>
        /// Goes five levels up from the test output folder to the repository root, where
        /// stubs/device.py is found.
        /// </summary>
        public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "elroto-dev-" + Guid.NewGuid().ToString("N"));
        public readonly string MountPoint = Path.Combine(Path.GetTempPath(), "elroto-mnt-" + Guid.NewGuid().ToString("N"));
        public readonly string Model;
        /// <summary>
        /// Tells Dispose whether it must pull the mount before deleting the folder.
        /// </summary>
        public bool Plugged;

        public Device(string model)
        {
            Model = model;
            Script("make", Folder, model);
        }

        /// <summary>The database path the program builds for this device.</summary>
        public string DbPath
        {
            // Builds the path with backslashes, using AppFiles for T4V1 and eben for any other
            // model.
            get { return MountPoint + (Model == "T4V1" ? @"\AppFiles" : @"\eben") + @"\com.melbevan.notepad\notepad.db"; }
        }

        public string FolderDb
        {
            // The real file inside Folder, reached without a mount.
            get { return Path.Combine(Folder, Model == "T4V1" ? "AppFiles" : "eben", "com.melbevan.notepad/notepad.db"); }
        }

        public void Plug() { Script("plug", Folder, MountPoint); Plugged = true; }

        public void Pull() { Script("pull", MountPoint); Plugged = false; }

        public static string Script(params string[] args)
        {
            // Each argument is wrapped in double quotes, so titles and paths containing spaces
            // stay single arguments to python3.
            ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + Path.Combine(Repo, "stubs/device.py") + "\" \"" + string.Join("\" \"", args) + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                // All of standard output is read, then all of standard error, before waiting for
                // the process to exit.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                // A nonzero exit code throws, with the command and its combined output in the
                // message.
                if (p.ExitCode != 0) throw new InvalidOperationException("device.py " + string.Join(" ", args) + ": " + output);
                return output;
            }
        }

        public void Dispose()
        {
            // The mount is pulled before the folder behind it is deleted.
            if (Plugged) Pull();
            Directory.Delete(Folder, true);
            // MountPoint exists only once Plug has run, so it is removed only if present.
            if (Directory.Exists(MountPoint)) Directory.Delete(MountPoint);
        }
    }
}
