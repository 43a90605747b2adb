/*
 * Extracts a .crp zip archive, given as the sole command-line argument, into a temp folder named
 * after the file, then runs WinDiff to compare its Before and After folders. The folder is deleted
 * only after WinDiff exits; if either subfolder is missing, the extracted files stay and a message
 * is printed. Any other argument count prints nothing.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;

using Ionic.Zip;

namespace CRPViewer
{
    class Program
    {
        static void Main(string[] args)
        {
            if(args.Count() == 1)
            {
                // Check file.
                string filename = args[0];
                // The extension check is case-sensitive, so "pkg.CRP" is rejected.
                if (filename.EndsWith(".crp") && File.Exists(filename))
                {
                    Console.WriteLine("Reading {0}...", filename);

                    string baseFilename = Path.GetFileNameWithoutExtension(filename);
                    // Plain concatenation works because GetTempPath ends with a separator;
                    // "C:\x\pkg.crp" yields "<temp>\pkg".
                    string tempPath = Path.GetTempPath() + baseFilename;

                    // Extract archive into temporary path.
                    using (ZipFile zipArchive = ZipFile.Read(filename))
                    {
                        foreach (ZipEntry entry in zipArchive)
                            entry.Extract(tempPath, ExtractExistingFileAction.OverwriteSilently);
                    }

                    // Use WinDiff on files.
                    if (Directory.Exists(Path.Combine(tempPath, "Before"))
                        && Directory.Exists(Path.Combine(tempPath, "After")))
                    {
                        Process winDiff = new Process();
                        winDiff.StartInfo.FileName = "WinDiff.exe";
                        winDiff.StartInfo.Arguments = String.Format("\"{0}\" \"{1}\"", Path.Combine(tempPath, "Before"), Path.Combine(tempPath, "After"));
                        winDiff.StartInfo.UseShellExecute = false;
                        winDiff.StartInfo.RedirectStandardOutput = true;
                        winDiff.Start();

                        // Draining redirected output before waiting keeps WinDiff from blocking on
                        // a full pipe.
                        winDiff.StandardOutput.ReadToEnd();
                        winDiff.WaitForExit();

                        DirectoryInfo tempDirectory = new DirectoryInfo(tempPath);
                        tempDirectory.Delete(true);
                    }
                    else
                        Console.WriteLine("CRP-file is malformed.");
                }
                else
                    Console.WriteLine("Expected a CRP-file name as an argument.");
            }
        }
    }
}
