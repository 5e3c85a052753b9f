/*
 * Turns two lists of command directories into an ONTAP CLI script that creates a role and a login
 * for one user on one vserver, then asks where to save it. The script text is built fully in
 * memory before the WinForms save dialog opens, so the method must run on a thread that can show
 * that dialog.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace ONTAPUserCreator
{
    class GenerateScript
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(GenerateScript));

        public static bool createCModeUserScript(List<string> roCmdList, List<string> allCmdList, string vserverName, string usernameToCreate, string roleToCreate, bool directVserver) {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine();
            // The DEFAULT entry with access none comes first, before the per-directory full-access
            // and read-only lines.
            strBuilder.AppendLine("security login role create -vserver " + vserverName + " -role " + roleToCreate + " -cmddirname \"DEFAULT\" -access none");
            strBuilder.AppendLine();
            foreach (string allCmd in allCmdList)
            {
                strBuilder.AppendLine("security login role create -vserver " + vserverName + " -role " + roleToCreate + " -cmddirname \"" + allCmd + "\" -access all");
            }
            strBuilder.AppendLine();
            foreach (string roCmd in roCmdList)
            {
                strBuilder.AppendLine("security login role create -vserver " + vserverName + " -role " + roleToCreate + " -cmddirname \"" + roCmd + "\" -access readonly");
            }
            strBuilder.AppendLine();
            // Every user gets an ontapi password login; the console login is added only when
            // directVserver is false.
            strBuilder.AppendLine("security login create -vserver " + vserverName + " -username " + usernameToCreate + " -role " + roleToCreate + " -application ontapi -authmethod password");
            if (!directVserver){
                strBuilder.AppendLine("security login create -vserver " + vserverName + " -username " + usernameToCreate + " -role " + roleToCreate + " -application console -authmethod password");
            }
            StringBuilder headerBuilder = new StringBuilder();
            headerBuilder.Append("ONTAPUserCreator Script Commands");
            // For example, user svc1 gives the suggested file name
            // ONTAPUserCreatorCmdScript-svc1.txt in the Personal folder.
            string ONTAPUserCreatorCmdScriptFileName = "ONTAPUserCreatorCmdScript-" + usernameToCreate + ".txt";
            SaveFileDialog saveCmdListDialog = new SaveFileDialog();
            saveCmdListDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveCmdListDialog.FileName = ONTAPUserCreatorCmdScriptFileName;
            // If the dialog is cancelled nothing is written, and the method still returns true.
            if (saveCmdListDialog.ShowDialog() == DialogResult.OK) {
                logger.Info("Saving command list to : " + saveCmdListDialog.FileName);
                // StreamWriter overwrites any existing file at the chosen path.
                using (StreamWriter outputCmdListFile = new StreamWriter(saveCmdListDialog.FileName))
                {
                    outputCmdListFile.Write(strBuilder.ToString());
                }
            }
            return true;
        }
    }
}
