// Stand-in for Kerr.Credentials (Kenny Kerr's wrapper of the Windows credential store and credential prompt):
// credentials are kept in a store in memory for the life of the process, those persisted beyond the session
// (LocalMachine, Enterprise) also in the user's application data (Kerr.Credentials/store, a line a credential:
// type, target, user name, password, persistence, description, tab-separated), and the prompt has no window: the
// stand-in's User, when a caller has set it, answers it (fills in the fields and picks the button); with no
// one to answer, the prompt is cancelled.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using System.Windows.Forms;

namespace Kerr
{
    public enum CredentialType
    {
        Generic = 1,
        DomainPassword = 2,
        DomainCertificate = 3,
        DomainVisiblePassword = 4
    }

    public enum CredentialPersistence
    {
        Session = 1,
        LocalMachine = 2,
        Enterprise = 3
    }

    public class Credential
    {
        private static readonly Dictionary<string, Credential> s_store = new Dictionary<string, Credential>(StringComparer.OrdinalIgnoreCase);

        public Credential(string targetName, CredentialType type)
        {
            this.TargetName = targetName;
            this.Type = type;
            this.Persistence = CredentialPersistence.Session;
        }

        public Credential(string targetName, CredentialType type, string userName, SecureString password,
            CredentialPersistence persistence, string description)
            : this(targetName, type)
        {
            this.UserName = userName;
            this.Password = password;
            this.Persistence = persistence;
            this.Description = description;
        }

        public string TargetName { get; private set; }
        public CredentialType Type { get; private set; }
        public string UserName { get; set; }
        public SecureString Password { get; set; }
        public CredentialPersistence Persistence { get; set; }
        public string Description { get; set; }

        public static bool Exists(string targetName, CredentialType type)
        {
            lock (s_store)
            {
                return s_store.ContainsKey(Key(targetName, type)) || ReadPersisted().ContainsKey(Key(targetName, type));
            }
        }

        /// <summary>Removes a stored credential; a missing one is an error, as in Windows.</summary>
        public static void Delete(string targetName, CredentialType type)
        {
            lock (s_store)
            {
                Dictionary<string, Credential> persisted = ReadPersisted();
                bool removed = persisted.Remove(Key(targetName, type));
                if (removed)
                {
                    WritePersisted(persisted);
                }
                if (!s_store.Remove(Key(targetName, type)) && !removed)
                {
                    throw new Win32Exception(1168, "Element not found.");
                }
            }
        }

        /// <summary>Stores a copy of this credential under its target.</summary>
        public void Save()
        {
            lock (s_store)
            {
                s_store[Key(this.TargetName, this.Type)] = this.Copy();
                if (this.Persistence != CredentialPersistence.Session)
                {
                    Dictionary<string, Credential> persisted = ReadPersisted();
                    persisted[Key(this.TargetName, this.Type)] = this.Copy();
                    WritePersisted(persisted);
                }
            }
        }

        /// <summary>Reads the stored credential of this target into this one.</summary>
        public void Load()
        {
            Credential stored;
            lock (s_store)
            {
                if (!s_store.TryGetValue(Key(this.TargetName, this.Type), out stored) &&
                    !ReadPersisted().TryGetValue(Key(this.TargetName, this.Type), out stored))
                {
                    throw new Win32Exception(1168, "Element not found.");
                }
            }

            this.UserName = stored.UserName;
            this.Password = stored.Password == null ? null : stored.Password.Copy();
            this.Persistence = stored.Persistence;
            this.Description = stored.Description;
        }

        private Credential Copy()
        {
            return new Credential(this.TargetName, this.Type, this.UserName, this.Password == null ? null : this.Password.Copy(),
                this.Persistence, this.Description);
        }

        private static string Key(string targetName, CredentialType type)
        {
            return (int)type + ":" + targetName;
        }

        private static string StoreFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Kerr.Credentials", "store"); }
        }

        private static Dictionary<string, Credential> ReadPersisted()
        {
            var persisted = new Dictionary<string, Credential>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(StoreFile))
            {
                foreach (string line in File.ReadAllLines(StoreFile))
                {
                    string[] f = line.Split('\t');
                    if (f.Length == 6)
                    {
                        SecureString password = new SecureString();
                        foreach (char c in f[3])
                        {
                            password.AppendChar(c);
                        }
                        persisted[Key(f[1], (CredentialType)int.Parse(f[0]))] = new Credential(f[1], (CredentialType)int.Parse(f[0]),
                            f[2], password, (CredentialPersistence)int.Parse(f[4]), f[5]);
                    }
                }
            }
            return persisted;
        }

        private static void WritePersisted(Dictionary<string, Credential> persisted)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
            var lines = new List<string>();
            foreach (Credential c in persisted.Values)
            {
                lines.Add(string.Join("\t", new[] { ((int)c.Type).ToString(), c.TargetName, c.UserName, Plain(c.Password),
                    ((int)c.Persistence).ToString(), c.Description }));
            }
            File.WriteAllLines(StoreFile, lines.ToArray());
        }

        private static string Plain(SecureString value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            IntPtr text = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(text);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }
    }

    /// <summary>The credential prompt. It has no window; see the file comment.</summary>
    public class PromptForCredential : IDisposable
    {
        /// <summary>Who answers the prompt: fills in the fields and returns the button pressed.</summary>
        public static Func<PromptForCredential, DialogResult> User { get; set; }

        public string TargetName { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string UserName { get; set; }
        public SecureString Password { get; set; }
        public Bitmap Banner { get; set; }
        public bool SaveChecked { get; set; }
        public bool CompleteUserName { get; set; }
        public bool AlwaysShowUI { get; set; }
        public bool DoNotPersist { get; set; }
        public bool GenericCredentials { get; set; }
        public bool ShowSaveCheckBox { get; set; }

        /// <summary>
        /// Asks the user; unless DoNotPersist is set, an accepted credential with the save box checked
        /// is stored, as Windows does.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            Func<PromptForCredential, DialogResult> user = User;
            DialogResult result = user == null ? DialogResult.Cancel : user(this);
            if (result == DialogResult.OK && this.SaveChecked && !this.DoNotPersist)
            {
                new Credential(this.TargetName, this.GenericCredentials ? CredentialType.Generic : CredentialType.DomainPassword,
                    this.UserName, this.Password, CredentialPersistence.LocalMachine, null).Save();
            }

            return result;
        }

        public DialogResult ShowDialog()
        {
            return this.ShowDialog(null);
        }

        public void Dispose()
        {
        }
    }
}
