using Microsoft.Win32;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace IxleTia {
    /// <summary>
    /// Marks a list property that is stored as a sub-section: CategoryName is the sub-key under the
    /// application key, and NameField names the item property whose string value becomes each
    /// item's own sub-key.
    /// </summary>
    public class RegistryList : Attribute {
        public RegistryList(string categoryName, string nameField) {
            NameField=nameField;
            CategoryName=categoryName;
        }

        public string CategoryName { get; set; }

        public string NameField { get; set; }
    }

    /// <summary>
    /// Properties carrying this attribute are skipped on both save and load.
    /// </summary>
    public class RegistryIgnore : Attribute {
        public RegistryIgnore() {
        }
    }

    /// <summary>
    /// Wraps one application key under a root key; calls given no parent work relative to
    /// ApplicationRegistryKey.
    /// </summary>
    public class JalrotorRegistry : IDisposable {
        #region Construction

        /// <summary>
        /// The path is created if missing. If read-write access is refused, the key is opened for
        /// reading only, so later writes may fail.
        /// </summary>
        public JalrotorRegistry(RegistryKey rootkey, string path) {
            try {
                ApplicationRegistryKey=rootkey.CreateSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (UnauthorizedAccessException) {
                ApplicationRegistryKey=rootkey.CreateSubKey(path, RegistryKeyPermissionCheck.ReadSubTree);
            }
        }
        #endregion
        #region Registry keys

        /// <summary>
        /// Asynchrone Version von ReadValue
        /// </summary>
        /// <param name="category"> Sektion des Keys</param>
        /// <param name="key">Wert(e) der den/die angeforderte(n) Key enthählt</param>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        /// <returns></returns>
        public Task<object> ReadValueAsync(string category, string key, RegistryKey parent = null) {
            // Runs the synchronous read on a thread-pool thread; exceptions surface when the task
            // is awaited.
            return Task.Run(() => ReadValue(category, key, parent));
        }

        /// <summary>
        /// Key Wert(e) von parent auslesen
        /// </summary>
        /// <param name="category"> Sektion des Keys</param>
        /// <param name="key">Wert(e) der den/die angeforderte(n) Key enthählt</param>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        /// <returns>Wert des Key</returns>
        public object ReadValue(string category, string key, RegistryKey parent = null) {
            // A null parent means the application key, here and in every method below that takes a
            // parent.
            if (parent==null) { parent=ApplicationRegistryKey; }
            // The category sub-key is created if it does not exist yet and the key is writable, so
            // even a read can add an empty key. The result is null if the value is absent.
            try {
                return parent.CreateSubKey(category, RegistryKeyPermissionCheck.ReadWriteSubTree)?.GetValue(key);
            }
            catch (UnauthorizedAccessException) {
                return parent.OpenSubKey(category)?.GetValue(key);
            }
        }
        #endregion

        /// <summary>
        /// Schreibt den key in category wenn der key schon existiert wird dieser überschrieben
        /// </summary>
        /// <param name="category"> Sektion des Keys</param>
        /// <param name="key">Wert der den angeforderte Key enthählt</param>
        /// <param name="value">Wert des Keys</param>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        public void WriteValueAsync(string category, string key, object value, RegistryKey parent = null) {
            // Fire and forget: the task is not returned, so the caller cannot await the write or
            // see its exceptions.
            Task.Run(() => WriteValue(category, key, value, parent));
        }

        /// <summary>
        /// Schreibt den key in category wenn der key schon existiert wird dieser überschrieben
        /// </summary>
        /// <param name="category"> Sektion des Keys</param>
        /// <param name="key">Wert der den angeforderte Key enthählt</param>
        /// <param name="value">Wert des Keys</param>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        public void WriteValue(string category, string key, object value, RegistryKey parent = null) {
            // Null values are skipped, because SetValue cannot store null.
            if (value==null) { return; }
            if (parent==null) { parent=ApplicationRegistryKey; }

            // CreateSubKey opens the category if it exists, so existing values in it are
            // overwritten rather than duplicated.
            RegistryKey subKey = parent.CreateSubKey(category);
            subKey?.SetValue(key, value);
        }



        /// <summary>
        /// Schreibt einen Subkey bzeogen auf den parent. Wenn keinParent = ApplicationKey
        /// </summary>
        public void WriteSubkeyAsync(string keyName, RegistryKey parent = null) {
            // Fire and forget, like WriteValueAsync; the created key is not returned.
            Task.Run(() => WriteSubkey(keyName, parent));
        }

        /// <summary>
        /// Schreibt einen Subkey bzeogen auf den parent. Wenn keinParent = ApplicationKey
        /// </summary>
        /// <returns> Rückgabe ist der neue key</returns>
        public RegistryKey WriteSubkey(string keyName, RegistryKey parent = null) {
            // A null name returns null instead of creating anything.
            if (keyName==null) { return null; }
            if (parent==null) { parent=ApplicationRegistryKey; }

            RegistryKey subKey = parent.CreateSubKey(keyName);
            return subKey;
        }


        /// <summary>
        /// Löscht eine Eintrag
        /// </summary>
        /// <param name="category"> Sektion des Keys</param>
        /// <param name="keyName">Name des Keys der gelöscht werden soll</param>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        public void DeleteValueAsync(string category, string keyName, RegistryKey parent = null) {
            // Runs in the background without a returned task, so failures are not seen by the
            // caller.
            Task.Run(() => {
                if (parent==null) { parent=ApplicationRegistryKey; }
                // Passing false to DeleteValue means a missing value does not throw.
                parent.OpenSubKey(category, RegistryKeyPermissionCheck.ReadWriteSubTree).DeleteValue(keyName, false);
            });
        }


        /// <summary>
        /// Löscht soubkey mit all seinen keys
        /// </summary>
        /// <param name="category"> Sektion des Keys</param>
        /// <param name="deleteSubKeys">zeigt an obalse nur den key und dessen values gelöscht werden soll, oder true alle subkey und deren values</param>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        public void DeleteSubkeyAsync(string category, bool deleteSubKeys = true, RegistryKey parent = null) {
            Task.Run(() => DeleteSubkey(category, deleteSubKeys, parent));
        }


        /// <summary>
        /// Löscht soubkey mit all seinen keys
        /// </summary>
        /// <param name="category"> Sektion des Keys</param>
        /// <param name="deleteSubKeys">zeigt an obalse nur den key und dessen values gelöscht werden soll, oder true alle subkey und deren values</param>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        public void DeleteSubkey(string category, bool deleteSubKeys = true, RegistryKey parent = null) {
            if (parent==null) { parent=ApplicationRegistryKey; }
            // DeleteSubKey only removes a key that has no sub-keys, while DeleteSubKeyTree removes
            // the whole branch.
            if (deleteSubKeys) { parent.DeleteSubKeyTree(category); } else { parent.DeleteSubKey(category); }
        }

        /// <summary>
        /// Löscht soubkey mit all seinen keys
        /// </summary>
        /// <param name="category"> Sektion des Keys</param>
        /// <param name="throwOnMissingSubKey">Tragt entsprechen der subkey/kein subkey vorhanden ist gelöscht oder nicht, es wird geprüft - true, es wird nicht geprüft - fals</param>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        public void DeleteSubkeyTree(string category, RegistryKey parent = null, bool throwOnMissingSubKey = false) {
            if (parent==null) { parent=ApplicationRegistryKey; }
            // With the default false, a missing category is ignored instead of throwing.
            parent.DeleteSubKeyTree(category, throwOnMissingSubKey);
        }



        /// <summary>
        /// Asynchrone Version von GetSubkeyList
        /// Liest alle keys von parent
        /// </summary>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        /// <returns>Liste der keys</returns>
        public Task<List<RegistryKey>> GetSubkeyListAsync(RegistryKey parent = null) {
            return Task.Run(() => GetSubkeyList(parent));
        }

        /// <summary>
        /// Liest alle keys von parent
        /// </summary>
        /// <param name="parent">der Registrykey von dem gelesen werden soll</param>
        /// <returns>Liste der keys</returns>
        public List<RegistryKey> GetSubkeyList(RegistryKey parent = null) {
            if (parent==null) { parent=ApplicationRegistryKey; }
            // Each sub-key is opened as its own RegistryKey handle, and the caller owns these
            // handles.
            var keyList = parent.GetSubKeyNames().Select(key => parent.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree)).ToList();
            return keyList;
        }

        public RegistryKey GetSubkey(string name) {
            // Creates the sub-key if missing, so a list section always exists after a load.
            return ApplicationRegistryKey.CreateSubKey(name, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }


        /// <summary>
        /// After this call ApplicationRegistryKey is null, and every method that falls back to it
        /// fails.
        /// </summary>
        public void Dispose() {
            ApplicationRegistryKey?.Close();
            ApplicationRegistryKey?.Dispose();
            ApplicationRegistryKey=null;
        }
        public RegistryKey ApplicationRegistryKey { get; private set; }
    }
}
