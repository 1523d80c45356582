using System;
using System.Globalization;

using Autodesk.AutoCAD.ApplicationServices;
using Microsoft.Win32;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Settings of one dialog, kept per user under HKEY_CURRENT_USER\Software\ColumnGridEx\
    /// followed by the key name given to the constructor. Booleans and integers are stored as
    /// DWORD values, strings and doubles as string values. Every getter returns the default it
    /// is given when the value has not been written yet.
    /// </summary>
    public class AecColumnGridExRegistry
    {
        private static readonly string s_rootPath = @"Software\ColumnGridEx";

        /// <summary>
        /// Path of this store below HKEY_CURRENT_USER.
        /// </summary>
        private readonly string m_keyPath;

        /// <summary>
        /// Nothing is read or created here; the key is opened on each read and created on the
        /// first write.
        /// </summary>
        public AecColumnGridExRegistry(string keyName)
        {
            m_keyPath = s_rootPath + @"\" + keyName;
        }

        /// <summary>
        /// Whether the current drawing is imperial. Callers use it to choose between the imperial
        /// ("...I") and metric ("...M") value names.
        /// </summary>
        public bool IsImperial
        {
            get
            {
                Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                return doc != null && doc.Database.IsImperial;
            }
        }

        public string GetString(string name, string defaultValue)
        {
            object value = ReadValue(name);
            if (value == null)
            {
                return defaultValue;
            }
            return value.ToString();
        }

        public bool GetBool(string name, bool defaultValue)
        {
            object value = ReadValue(name);
            if (value == null)
            {
                return defaultValue;
            }
            return Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
        }

        public int GetInt(string name, int defaultValue)
        {
            object value = ReadValue(name);
            if (value == null)
            {
                return defaultValue;
            }
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a length stored under name. The caller passes the imperial or the metric name
        /// itself. With convertUnit the stored value is multiplied by the current drawing factor,
        /// undoing WriteUnitDependentDouble with convertUnit. The default is returned unchanged.
        /// </summary>
        public double GetUnitDependentDouble(string name, double defaultValue, bool convertUnit)
        {
            object value = ReadValue(name);
            if (value == null)
            {
                return defaultValue;
            }
            double result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (convertUnit)
            {
                result = result * AecColumnGridExUtilities.GetCurrentFactor();
            }
            return result;
        }

        /// <summary>
        /// Stores a length under name. With convertUnit the value is divided by the current
        /// drawing factor first, so it is kept independent of the factor. For example, 1200 with
        /// factor 2 is stored as 600.
        /// </summary>
        public void WriteUnitDependentDouble(string name, double value, bool convertUnit)
        {
            if (convertUnit)
            {
                value = value / AecColumnGridExUtilities.GetCurrentFactor();
            }
            WriteValue(name, value.ToString("R", CultureInfo.InvariantCulture), RegistryValueKind.String);
        }

        public void Write(string name, string value)
        {
            WriteValue(name, value, RegistryValueKind.String);
        }

        public void Write(string name, bool value)
        {
            WriteValue(name, value ? 1 : 0, RegistryValueKind.DWord);
        }

        public void Write(string name, int value)
        {
            WriteValue(name, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Stored value of name, or null when the key or the value does not exist.
        /// </summary>
        private object ReadValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(m_keyPath))
            {
                if (key == null)
                {
                    return null;
                }
                return key.GetValue(name);
            }
        }

        private void WriteValue(string name, object value, RegistryValueKind kind)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_keyPath))
            {
                key.SetValue(name, value, kind);
            }
        }
    }
}
