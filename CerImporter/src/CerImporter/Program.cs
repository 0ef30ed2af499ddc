/*
 * Parses the command line into a CommandArg, then imports the given PFX file through
 * CertificateManager and reports the result only through the process exit code: 0 after a
 * completed import, the parser's negative code for bad arguments, -1 for a blank password and -4
 * when the import throws.
 */
using System;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;

namespace CerImporter
{
    class Program
    {      
        static void Main(string[] args)
        {
            CommandArg commandArgs = new CommandArg();

            commandArgs.InputArgs(args);

            if (commandArgs.ErrorCode == 0) {
                if (commandArgs.UsersCommand == commandTypeEnum.Import) {
                    try {
                        if (string.IsNullOrWhiteSpace(commandArgs.Password)) {
                            Environment.ExitCode = -1;
                        } else {
                            // The seven-argument overload requires a product key, so -c given
                            // without -k makes it throw ArgumentException, which ends here as exit
                            // code -4.
                            if (commandArgs.IsClearBeforeAdd || !string.IsNullOrWhiteSpace(commandArgs.ProductKey)) {
                                CertificateManager.ImportPfx(commandArgs.FileName, commandArgs.Password, commandArgs.StoreLocation, commandArgs.StoreName, commandArgs.IsAddCertificateAuthority, commandArgs.IsClearBeforeAdd, commandArgs.ProductKey);
                            } else {
                                CertificateManager.ImportPfx(commandArgs.FileName, commandArgs.Password, commandArgs.StoreLocation, commandArgs.StoreName, commandArgs.IsAddCertificateAuthority);
                            }
                        }
                    } catch {
                        Environment.ExitCode = -4;
                    }
                } else { 
                    Environment.ExitCode = commandArgs.ErrorCode;
                }
            } else { 
                Environment.ExitCode = commandArgs.ErrorCode; 
            }
        }
    }
}
