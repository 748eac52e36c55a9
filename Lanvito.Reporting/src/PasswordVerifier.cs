/*
 * Checks and changes one administrator password held in static state that all callers share. The
 * first public call loads the stored value through SelectAdmin, decodes it and caches it. Until a
 * stored value exists, a built-in default password is accepted instead. Verify and ValidateChange
 * turn length and confirmation failures, which private exception types signal, into VerifyResult
 * codes. Set writes the encoded new password through UpdateAdmin only after ValidateChange returns
 * Valid, and then updates the cache.
 */
using System;

namespace Lanvito.Reporting
{
    public class PasswordVerifier
    {
        #region Enums
        public enum VerifyResult { Valid, Malformed, Invalid, InvalidConfirmation, Exception }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true only when the change is valid and Update reports a nonzero count; malformed
        /// input, unconfirmed input and exceptions all collapse to false, so a caller who needs the
        /// reason calls ValidateChange itself.
        /// </summary>
        public static bool Set(string OldPwd, string NewPwd, string ConfirmNewPwd)
        {
            bool result = false;
            try
            {
                if (!_init) Initialize();
                if (ValidateChange(OldPwd, NewPwd, ConfirmNewPwd) == VerifyResult.Valid)
                {
                    using (Lanvito.Data.Queries.UpdateAdmin q = new Lanvito.Data.Queries.UpdateAdmin(Hash(NewPwd)))
                    {
                        result = (q.Update() != 0);
                        // The cache changes only after a successful write, so a failed update
                        // leaves the old password accepted.
                        if (result) _pwd = NewPwd;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ErrorHandler.GetInstance().LogException("pwd.Set", ex);
                result = false;
            }
            return result;
        }
        public static VerifyResult Verify(string Pwd)
        {
            VerifyResult result = VerifyResult.Invalid;
            try
            {
                if (!_init) Initialize();
                // Validate throws Malformed for a length outside 6 to 10, so that result comes
                // from the catch below; a null Pwd throws on Length and ends as Exception. The
                // default is compared only while _pwd is null.
                if (!Validate(Pwd))
                    result = VerifyResult.Malformed;
                else if (Pwd.Equals(PasswordVerifier._pwd))
                    result = VerifyResult.Valid;
                else if (_pwd == null && Common.Utilities.ByteArrayToString(_defaultPwd).Equals(Pwd))
                    result = VerifyResult.Valid;
            }
            catch (Malformed) { result = VerifyResult.Malformed; }
            catch (ConfirmationFails) { result = VerifyResult.InvalidConfirmation; }
            catch (Exception ex)
            {
                Common.ErrorHandler.GetInstance().LogException("pwd.Verify", ex);
                result = VerifyResult.Exception;
            }
            return result;
        }
        public static VerifyResult ValidateChange(string currentPwd, string newPwd, string confirmPwd)
        {
            VerifyResult result = VerifyResult.Invalid;
            try
            {
                // Verify catches its own exceptions, so a malformed current password yields
                // Invalid here rather than Malformed; only the new password's checks reach the
                // catches below, for example a new value of abcdef confirmed as abcdeg gives
                // InvalidConfirmation.
                if (Verify(currentPwd) == VerifyResult.Valid)
                    if (Validate(newPwd, confirmPwd))
                        result = VerifyResult.Valid;
            }
            catch (Malformed) { result = VerifyResult.Malformed; }
            catch (ConfirmationFails) { result = VerifyResult.InvalidConfirmation; }
            catch (Exception ex)
            {
                Common.ErrorHandler.GetInstance().LogException("pwd.Verify", ex);
                result = VerifyResult.Exception;
            }
            return result;
        }
        #endregion

        #region Private Methods
        private static void Initialize()
        {
            using (Lanvito.Data.Queries.SelectAdmin q = new Lanvito.Data.Queries.SelectAdmin())
            {
                string encodedPwd = q.Select();
                if (encodedPwd != null && encodedPwd.Length > 0)
                    _pwd = Dehash(encodedPwd);
            }
            if (_defaultPwd == null)
                _defaultPwd = Common.Utilities.StringToByteArray("CHANGEME");

            // Set last, so if SelectAdmin throws, the next public call retries the load.
            _init = true;
        }
        private static string Hash(string value)
        {
            string result = string.Empty;
            if (value != null && value.Length > 0)
            {
                byte[] bytes = Common.Utilities.StringToByteArray(value);
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Lowers each byte by 13 with byte wrap-around and writes it as three decimal
                    // digits, so 65 becomes 052 and 5 wraps to 248.
                    bytes[i] = (byte)(bytes[i] - 13);
                    result += bytes[i].ToString("000");
                }
            }
            return (result);
        }
        private static string Dehash(string value)
        {
            string result = string.Empty;
            if (value != null && value.Length > 0)
            {
                // Reverses Hash by parsing three-digit groups and adding 13 with wrap-around, so
                // 248 gives 5; a length that is not a multiple of three makes Substring throw, and
                // a group above 255 makes Convert.ToByte throw.
                string[] bytes = new string[value.Length / 3];
                for (int i = 0; i < value.Length; i += 3)
                    bytes[i / 3] = value.Substring(i, 3);

                byte[] byteArray = new byte[bytes.Length];
                for (int i = 0; i < bytes.Length; i++)
                {
                    byteArray[i] = Convert.ToByte(bytes[i]);
                    byteArray[i] = (byte)(byteArray[i] + 13);
                }
                result = Common.Utilities.ByteArrayToString(byteArray);
            }
            return (result);
        }
        private static bool Validate(string pwd)
        {
            if (pwd.Length < 6 || pwd.Length > 10) throw new Malformed();
            return (true);
        }
        /// <summary>
        /// Confirmation is checked before length, so a mismatched pair reports InvalidConfirmation
        /// even when both values are malformed.
        /// </summary>
        private static bool Validate(string pwd, string confirmPwd)
        {
            if (pwd.Equals(confirmPwd))
                return (Validate(pwd));
            else
                throw new ConfirmationFails();
        }
        #endregion

        #region Private Classes needed to Validate
        private class ConfirmationFails : ArgumentException
        {
            public ConfirmationFails() : base() { }
        }
        private class Malformed : ArgumentException
        {
            public Malformed() : base() { }
        }
        #endregion

        #region Fields
        static bool _init = false;
        static string _pwd;
        static byte[] _defaultPwd = null;
        #endregion
    }
}
