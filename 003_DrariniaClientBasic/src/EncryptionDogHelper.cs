/*
 * Writes a fresh Guid to the first hardware key, then reads it back and compares.
 */
using System;

namespace Drarinia.Client.Basic
{
    /// <summary>
    /// 加密锁辅助类。
    /// </summary>
    public class EncryptionDogHelper
    {
        /// <summary>
        /// 写入一个新的标识并从加密锁读回校验
        /// </summary>
        public static void WatchLogin()
        {
            Guid id = Guid.NewGuid();
            string userPassword = "<user-password>";
            // Both calls use key index 0 and the same password.
            EncryptionDog.WriteDataToEncryptionDog(0, userPassword, id);
            Guid expected = id;
            bool matched = EncryptionDog.ReadDataFromEncryptionDog(0, userPassword, expected);
        }
    }
}
