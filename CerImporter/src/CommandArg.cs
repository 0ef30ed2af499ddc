/*
 * Turns the command-line arguments into import settings: store location and name, PFX path,
 * password, product key and the clear and add-authority switches, plus a negative ErrorCode when
 * parsing fails. InputArgs resets state through Clear, reads arguments in order until one is
 * rejected, and then marks the command as Error if anything required is missing.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;


internal enum commandTypeEnum
{
    Empty,
    Error,
    Import,
}

class CommandArg
{
    private commandTypeEnum _usersCommand;

    public CommandArg()
    {
        // Clear resets StoreName but not StoreLocation or ProductKey, so a second InputArgs call
        // keeps an earlier -u or -k.
        StoreLocation = StoreLocation.LocalMachine;
        StoreName = System.Security.Cryptography.X509Certificates.StoreName.My.ToString();

        Clear();
    }

    public commandTypeEnum UsersCommand {
        get {
            return _usersCommand;
        }

        protected set {
            // Empty and Error can always be set, but Import is stored only while the command is
            // still Empty. Example: Empty then Import gives Import, and a later non-error value is
            // ignored until Clear resets it.
            if (value == commandTypeEnum.Empty || value == commandTypeEnum.Error || _usersCommand == commandTypeEnum.Empty) {
                _usersCommand = value;
            }
        }
    }

    public string FileName { get; private set; }
    public string Password { get; private set; }
    public string StoreName { get; private set; }

    public bool IsClearBeforeAdd { get; private set; }
    public bool IsAddCertificateAuthority { get; private set; }

    public StoreLocation StoreLocation { get; private set; }
    public string OID { get; private set; }
    public string ProductKey { get; private set; }
    public int ErrorCode { get; private set; }

    public void InputArgs(string[] args)
    {
        Clear();        

        // flag records whether the most recent argument was accepted; it stays false for an empty
        // argument list, which then fails the final check.
        bool flag = false;

        try {
            UsersCommand = commandTypeEnum.Import;

            foreach (string argStr in args) {
                flag = false;

                // Switches match exactly and ignore case, while the -w=, -n=, -f= and -k= prefixes
                // are case-sensitive; quotes around a value are stripped.
                if (Regex.IsMatch(argStr, @"(?i)^-c$")) {
                    IsClearBeforeAdd = true;
                    flag = true;
                } else if (Regex.IsMatch(argStr, @"(?i)^-a$")) {
                    IsAddCertificateAuthority = true;
                    flag = true;
                } else if (Regex.IsMatch(argStr, @"(?i)^-u$")) {
                    StoreLocation = StoreLocation.CurrentUser;
                    flag = true;
                } else if (argStr.StartsWith(@"-w=")) {
                    string password = argStr.Substring(3);
                    if (password.Length >= 2 && password.StartsWith(@"""") && password.EndsWith(@"""")) {
                        password = password.Substring(1, password.Length - 2);
                    }

                    Password = password;
                    flag = true;
                } else if (argStr.StartsWith(@"-n=")) {
                    string storeName = argStr.Substring(3);
                    if (storeName.Length >= 2 && storeName.StartsWith(@"""") && storeName.EndsWith(@"""")) {
                        storeName = storeName.Substring(1, storeName.Length - 2);
                    }

                    if (!string.IsNullOrWhiteSpace(storeName)) {
                        StoreName = storeName;
                        flag = true;
                    } else {
                        ErrorCode = -3;
                    }
                } else if (argStr.StartsWith(@"-f=")) {
                    string fileName = argStr.Substring(3);
                    // PathValidate returns null for a malformed path, which fails here like a
                    // missing file and gives ErrorCode -2.
                    fileName = PathValidate(fileName);
                    if (!string.IsNullOrWhiteSpace(fileName) && File.Exists(fileName)) {
                        FileName = fileName;
                        flag = true;
                    } else {
                        ErrorCode = -2;
                    }
                } else if (argStr.StartsWith(@"-k=")) {
                    string productKey = argStr.Substring(3);
                    if (productKey.Length >= 2 && productKey.StartsWith(@"""") && productKey.EndsWith(@"""")) {
                        productKey = productKey.Substring(1, productKey.Length - 2);
                    }

                    if (!string.IsNullOrWhiteSpace(productKey)) {
                        ProductKey = productKey;
                        flag = true;
                    } else {
                        ErrorCode = -1;
                    }
                } else {
                    // An unrecognised argument stops parsing at once with ErrorCode -1; a rejected
                    // value with a known prefix stops it through the flag check below.
                    ErrorCode = -1;
                    break;
                }

                if (!flag) {
                    break;
                }
            }
        } catch {
        }

        // Exceptions during parsing are swallowed above, so this check decides the outcome: a
        // rejected argument or a missing file, store name or password makes the command Error,
        // keeping a more specific code such as -2 or -3.
        if (!flag || string.IsNullOrWhiteSpace(FileName) || string.IsNullOrWhiteSpace(StoreName) || string.IsNullOrWhiteSpace(Password)) {
            UsersCommand = commandTypeEnum.Error;

            if (ErrorCode == 0) {
                ErrorCode = -1;
            }
        }
    }

    private void Clear()
    {
        UsersCommand = commandTypeEnum.Empty;

        FileName = null;
        Password = null;
        StoreName = System.Security.Cryptography.X509Certificates.StoreName.My.ToString();

        IsClearBeforeAdd = false;
        IsAddCertificateAuthority = false;

        ErrorCode = 0;
    }

    private string PathValidate(string path)
    {
        if (path.Length >= 2 && path.StartsWith(@"""") && path.EndsWith(@"""")) {
            path = path.Substring(1, path.Length - 2);
        }

        // Accepts an optional drive letter, leading backslash or "..", followed by one or more
        // backslash-prefixed names without forbidden characters. Example: C:\certs\a.pfx and
        // ..\a.pfx pass, while a.pfx alone and C:/a.pfx return null.
        if (Regex.IsMatch(path, @"^(([a-zA-Z]:)?|(\\?)|((\.\.)?))(\\[^<>:""/\\|?*]+)+\\?$"))
        {
            return path;
        }
        else
        {
            return null;
        }
    }
}
