/*
 * Attaches the ProcDump tool to the running application so that a mini dump is written to a dump
 * folder under the user's Documents folder if this process hits an unhandled exception.
 * RunDumpProcess picks the 32- or 64-bit tool from the program's own directory, starts it hidden
 * with its standard output redirected, and hooks DumpProcess_Exited. When the tool exits, that
 * handler reads its output, opens the dump folder in Explorer and shows the output to the user.
 * WorkDirectory and DumpDirectory create their folders on every read, so callers always receive a
 * path that exists.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;

namespace MIROVIA.SViewDesigner
{
    public class DumpGenerator
    {
        public void RunDumpProcess()
        {
            string strProcDumpName = "procdump.exe";
            // The tool is looked up beside the main module's file, not in the current working
            // directory, so it must ship next to the executable.
            string strProgramDirectory = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            // The tool's bitness follows this process: a 64-bit process uses procdump64.exe, and
            // any other uses procdump.exe.
            if (Environment.Is64BitProcess)
            {
                strProcDumpName = "procdump64.exe";
            }

            Process dumpprocess = new Process();
            string strProcDumpCMd = System.IO.Path.Combine(strProgramDirectory, strProcDumpName);
            try
            {
                dumpprocess.StartInfo.FileName = strProcDumpCMd;
                // -e dumps when this process id has an unhandled exception, -mm writes a mini
                // dump, and -accepteula stops the licence prompt from blocking the hidden window;
                // reading DumpDirectory here also creates the folder.
                dumpprocess.StartInfo.Arguments = System.String.Format("-accepteula -mm -e {0} {1}", Process.GetCurrentProcess().Id.ToString(), DumpDirectory);
                // Shell execution must be off for standard input and output to be redirected.
                dumpprocess.StartInfo.UseShellExecute = false;
                dumpprocess.StartInfo.RedirectStandardInput = true;
                dumpprocess.StartInfo.RedirectStandardOutput = true;
                dumpprocess.StartInfo.CreateNoWindow = true;
                // Without this, the Exited event would never be raised.
                dumpprocess.EnableRaisingEvents = true;
                dumpprocess.Start();
                dumpprocess.Exited += new EventHandler(DumpProcess_Exited);
            }
            catch (Exception ex)
            {
                // The message appends the full tool path, which helps when the executable is
                // missing.
                MessageBox.Show(ex.ToString() + System.String.Format("\n命令：{0}", strProcDumpCMd));
                try
                {
                    // Kill throws InvalidOperationException when the process never started; that
                    // case is ignored.
                    dumpprocess.Kill();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        void DumpProcess_Exited(object sender, EventArgs e)
        {
            Process exitedProcess = (Process)sender;
            String strOutPut = "";
            if (exitedProcess != null)
            { 
                // The redirected output is read only here, once the tool has exited.
                strOutPut = exitedProcess.StandardOutput.ReadToEnd();
            }
            Process.Start("explorer.exe", DumpDirectory);
            MessageBox.Show(System.String.Format("dump完成。请将dump文件发送给开发人员。\n详细信息：{0}", strOutPut));
        }

        /// <summary>
        /// DUMP存放目录
        /// </summary>
        public string DumpDirectory
        {
            get
            {
                string strPath = System.IO.Path.Combine(WorkDirectory, "dump\\");

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                return strPath;
            }
        }
        /// <summary>
        /// 工作目录
        /// </summary>
        public string WorkDirectory
        {
            get
            {
                // This gives a path such as Documents\TalraTo\SViewDesigner\ with a trailing
                // separator.
                string strPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TalraTo\\SViewDesigner\\");

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                return strPath;
            }
        }

    }
}
