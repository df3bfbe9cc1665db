/*
 * Reads settings from its own executable name, downloads the matching caller build into a local
 * cache folder and starts it. The second hyphen-separated part of the name picks the organization,
 * which sets the server base URL and cache folder. The third part picks the versioned download
 * folder. A bad name, unknown organization, folder error or download error ends the run without
 * launching.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace EDocCaller_RX_98
{
    static class Module1
    {
        [STAThread]
        public static void Main()
        {
            Console.WriteLine("TELLAREX E-Document Caller Lite (v2.2.0)");
            // A file named A-torrevan-7.exe yields the parts A, torrevan and 7; the first part is
            // never used.
            string[] strNameParts = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName).Split('-');
            if (strNameParts.Length < 3)
            {
                Console.WriteLine("Invalid Argument.");
                Console.WriteLine("Press any key to continue...");
                Console.ReadLine();
            }
            else
            {
                // Uppercasing makes the organization match case-insensitive and also names the
                // folder under C:\VNAPPS\EDOC.
                string strOrganization = strNameParts[1].ToUpper();
                string strCallerVersion = strNameParts[2];
                string selectedOrganizationFolder = Path.Combine("C:\\VNAPPS\\EDOC", strOrganization);
                string strDeploymentURL;
                // Only two codes are accepted, each fixing the base URL; any other returns early.
                if (strOrganization == "TORREVAN")
                {
                    strDeploymentURL = "https://edoc.campus.example/";
                }
                else
                {
                    if (strOrganization != "LOCALHOST")
                    {
                        Console.WriteLine("Invalid Organization Code.");
                        Console.WriteLine("Press any key to continue...");
                        Console.ReadLine();
                        return;
                    }
                    strDeploymentURL = "http://localhost/";
                }
                // With version 7 the folder is Caller_2_2_0_7 under the base URL.
                string strUrl = $"{strDeploymentURL}DocClient/caller/Application%20Files/Caller_2_2_0_{strCallerVersion}/";
                string strAppTempPath = Path.Combine(selectedOrganizationFolder, "cache.Caller");
                string LocalCallerExecutable = Path.Combine(strAppTempPath, "Caller.exe");
                // The downloads below need this folder to exist.
                if (!Directory.Exists(strAppTempPath))
                {
                    try
                    {
                        Directory.CreateDirectory(strAppTempPath);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        Console.ReadLine();
                        Console.WriteLine("Unable to create folder \"" + strAppTempPath + "\".");
                        Console.WriteLine("Press any key to continue...");
                        Console.ReadLine();
                        return;
                    }
                }
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        // Download Caller.
                        client.DownloadFile(strUrl + "Caller.exe.deploy", LocalCallerExecutable);
                        // The config is saved beside the executable without the .deploy suffix.
                        client.DownloadFile(strUrl + "Caller.exe.config.deploy", Path.Combine(strAppTempPath, "Caller.exe.config"));
                    }
                }
                catch (Exception ex)
                {
                    // A failure of either download stops the launch.
                    Console.WriteLine(ex.Message);
                    Console.WriteLine();
                    Console.WriteLine("Unable to connect to server or this version does not match on the server.");
                    Console.WriteLine("Press any key to continue...");
                    Console.ReadLine();
                    return;
                }

                if (File.Exists(LocalCallerExecutable))
                {
                    // The deployment manifest URL on the same server is passed as the argument.
                    Process.Start(LocalCallerExecutable, $"{strDeploymentURL}DocClient/caller/Caller.application?code=DocClient");
                }
            }
        }
    }
}
