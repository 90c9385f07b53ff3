using System;
using System.Security.Cryptography;
using System.Text;
using Dravirix.TextLab.App.Properties;

namespace Dravirix.TextLab.App
{
    /// <summary>
    /// Registration and trial state, kept in the user settings. A registration key is the vendor's
    /// RSA signature (SHA-256) of the user name, in Base64. Only the vendor's public key is held
    /// here: it verifies a key, and nothing here can make one.
    /// </summary>
    public static class Registrator
    {
        public const int MaxTrialDayCount = 30;

        private const string VendorPublicKey =
            "<RSAKeyValue><Modulus>1aXNTCQYny/Wb85HpD9EoEqeFQmka/NRQm+iqODTp7WGGK3BtlD+CIScLK3RN+r88jMQd5uFE7dlKaibarWReYCR/6q849C+iym6nFUT4Ptsbx835/fvQXvJ/Dakr/JMFd+MwL12QJnQeUcNdTdqCREfZg3q+S9saaYUdAo2J7pzyscIz6td0WHhoJpCQ8gjdsRNhfUBLwVqSRoTG9GXDKYNTYPMAUv85SkOg2SrDHrNuO7e9G2+9OMX3kuQOQTIP9Asi3Smp0rMexBtpB/zCMaCM5kVWtfl0htGmGv54JmMfrCtZRv7CPO7ksDZPAffcSXZZs7k2DBTI1HLaq1t3w==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        // Running time is counted in seconds from here up to each counted use.
        private static int lastTick = Environment.TickCount;

        public static bool IsRegistered
        {
            get { return IsValidKey(Settings.Default.UserName, Settings.Default.RegistrationKey); }
        }

        /// <summary>
        /// True for an unregistered copy once the trial days are past.
        /// </summary>
        public static bool NeedNag
        {
            get
            {
                DateTime start = Settings.Default.TrialStart;
                return !IsRegistered && start != DateTime.MinValue && (DateTime.Now - start).TotalDays > MaxTrialDayCount;
            }
        }

        /// <summary>
        /// The uses counted so far and the seconds TextLab ran up to them.
        /// </summary>
        public static void GetTrialInfo(out int usageCount, out int totalTicks)
        {
            usageCount = Settings.Default.UsageCount;
            totalTicks = Settings.Default.TotalTicks;
        }

        /// <summary>
        /// Counts uses of the program; the first one starts the trial.
        /// </summary>
        public static void IncrementUsageCount(int count)
        {
            int now = Environment.TickCount;
            if (Settings.Default.TrialStart == DateTime.MinValue)
                Settings.Default.TrialStart = DateTime.Now;
            Settings.Default.UsageCount += count;
            Settings.Default.TotalTicks += (now - lastTick) / 1000;
            lastTick = now - (now - lastTick) % 1000;
            Settings.Default.Save();
        }

        /// <summary>
        /// Keeps the name and key when the key verifies; a refused key changes nothing.
        /// </summary>
        public static bool Register(string name, string key)
        {
            if (!IsValidKey(name, key))
                return false;

            Settings.Default.UserName = name.Trim();
            Settings.Default.RegistrationKey = key.Trim();
            Settings.Default.Save();
            return true;
        }

        private static bool IsValidKey(string name, string key)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(key) || name.Trim().Length == 0)
                return false;

            try
            {
                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(VendorPublicKey);
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(name.Trim()), "SHA256", Convert.FromBase64String(key.Trim()));
                }
            }
            catch (FormatException)
            {
                return false;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }
    }
}
