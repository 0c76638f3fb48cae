/*
 * Extracts a zip stored as a manifest resource into a fresh temp folder, runs its PowerShell
 * script and waits for it. Main returns 0 on success; any failure shows a message box and returns
 * 1. Deleting the folder is attempted either way.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Tiny native front door for the HeyCaddy! installer. It carries the real
/// installer scripts as a zip resource: extract them, hand off to PowerShell,
/// then clean up.
/// </summary>
internal static class HeyCaddySetup
{
    [STAThread]
    static int Main()
    {
        // Eight hex characters of a new GUID give each run its own folder name.
        string work = Path.Combine(Path.GetTempPath(), "HeyCaddy!-Setup-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        try
        {
            Directory.CreateDirectory(work);
            string zipPath = Path.Combine(work, "payload.zip");
            using (Stream payload = Assembly.GetExecutingAssembly().GetManifestResourceStream("payload.zip"))
            using (FileStream to = File.Create(zipPath))
                payload.CopyTo(to);

            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                foreach (ZipArchiveEntry entry in archive.Entries)
                    if (entry.Name.Length > 0)
                        entry.ExtractToFile(Path.Combine(work, entry.Name), true);
            File.Delete(zipPath);

            var psi = new ProcessStartInfo("powershell.exe",
                "-NoProfile -ExecutionPolicy Bypass -File \"" + Path.Combine(work, "Install-HeyCaddy!.ps1") + "\"");
            psi.UseShellExecute = false;
            psi.WorkingDirectory = work;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                // A nonzero exit is thrown so it reaches the same message box and return 1.
                if (p.ExitCode != 0)
                    throw new Exception("The installer script exited with code " + p.ExitCode + ".");
            }
            return 0;
        }
        catch (Exception ex)
        {
            MessageBox.Show("HeyCaddy! Setup couldn't finish:\n\n" + ex.Message,
                "HeyCaddy! Setup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
        finally
        {
            // Cleanup errors are swallowed so they never change the returned code.
            try { Directory.Delete(work, true); } catch { }
        }
    }
}
