/*
 * Produces a 3DES-encrypted copy of a string with a hardware key through the native ViKey library.
 * TryGetEncryptionData runs the sequence on key index 0: enumerate keys, log in, load the 3DES
 * key, then encrypt. Each native call returns 0 on success, and any other status ends the sequence
 * with false. The managed VikeyFind and VikeyUserLogin wrappers turn those statuses into a list
 * and a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Drarinia.Client.Basic
{
    /// <summary>
    /// 最终版本的加密锁（威锁）。
    /// </summary>
    public class EncryptionDogFinalClient
    {
        #region 非托管的威锁接口

        /// <summary>
        /// 枚举所有加密锁。
        /// </summary>
        /// <param name="pdwCount">加密锁数量。</param>
        /// <returns>执行状态，見 Vikey.h 的定义。</returns>
        [DllImport("ViKey", EntryPoint = "VikeyFind")]
        private static extern uint VikeyFind(ref uint pdwCount);

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="index">加密锁的编号</param>
        /// <param name="pUserPassword">用户密码数据指针</param>
        /// <returns>执行状态，見 Vikey.h 的定义。</returns>
        [DllImport("ViKey", EntryPoint = "VikeyUserLogin")]
        private static extern uint VikeyUserLogin(ushort index, byte[] pUserPassword);


        #region 3Des加密
        /// <summary>
        /// 设置3Des密钥
        /// </summary>
        /// <param name="index">加密锁的编号</param>
        /// <param name="desKey"></param>
        /// <param name="pType">0:代表Des的密钥，8个字节长度，1:代表3Des的密钥，16个字节长度</param>
        /// <returns></returns>
        [DllImport("ViKey", EntryPoint = "Vikey3DesSetKey")]
        public static extern uint Vikey3DesSetKey(ushort index, byte[] desKey, uint pType);

        /// <summary>
        /// 3Des加密
        /// </summary>
        /// <param name="index">加密锁的编号</param>
        /// <param name="length"></param>
        /// <param name="source"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        [DllImport("ViKey", EntryPoint = "Vikey3DesEncrypt")]
        private static extern uint Vikey3DesEncrypt(ushort index, ushort length, byte[] source, byte[] result);
        #endregion

        #endregion

        #region 转换实现

        /// <summary>
        /// 加密锁加密串
        /// </summary>
        /// <param name="userPassword">加密锁密码</param>
        /// <param name="secretKey">加密锁密钥</param>
        /// <param name="token">需要加密的串</param>
        /// <param name="data">加密后得到的数组</param>
        /// <returns></returns>
        public static bool TryGetEncryptionData(string userPassword, string secretKey, string token, out byte[] data)
        {
            // Set first so every early false return leaves the out parameter null.
            data = null;
            //发现威锁，并登陆
            if (VikeyFind().Count <= 0 ||
                !VikeyUserLogin(0, userPassword))
            {
                return false;
            }

            //设置3Des加密用到的密钥
            byte[] secretBytes = Encoding.UTF8.GetBytes(secretKey);
            // Type 1 selects a 3DES key, described as 16 bytes; the UTF-8 bytes of secretKey go
            // through unchecked.
            uint re = Vikey3DesSetKey(0, secretBytes, 1);
            if (re != 0)
            {
                return false;
            }
            byte[] sourceBytes = Encoding.UTF8.GetBytes(token);
            // The output buffer matches the input length, so a 10-byte token gives a 10-byte
            // array. Convert.ToUInt16 throws OverflowException above 65535 bytes.
            data = new byte[sourceBytes.Length];
            re = Vikey3DesEncrypt(0, Convert.ToUInt16(sourceBytes.Length), sourceBytes, data);
            // On a nonzero status data still holds the allocated buffer while false is returned.
            return re == 0;
        }

        /// <summary>
        /// 枚举加密锁数量
        /// </summary>
        /// <returns></returns>
        private static List<int> VikeyFind()
        {
            uint count = 0;

            uint re = VikeyFind(ref count);

            // A nonzero status yields the one-element list { 99 }. Otherwise the list holds one
            // index per key found, so a count of 2 gives { 0, 1 }.
            if (re != 0)
            {
                return new List<int>() { 99 };
            }
            else
            {
                int ncount = Convert.ToInt32(count);
                List<int> itemCount = new List<int>();
                for (int i = 0; i < ncount; i++)
                    itemCount.Add(i);
                return itemCount;
            }
        }

        /// <summary>
        /// 登陆加密锁
        /// </summary>
        /// <param name="index"></param>
        /// <param name="defaultUserPassword"></param>
        /// <returns></returns>
        public static bool VikeyUserLogin(int index, string defaultUserPassword)
        {
            // Indexes below zero or above 65535 make Convert.ToUInt16 throw OverflowException.
            byte[] pass = Encoding.UTF8.GetBytes(defaultUserPassword);
            uint re = VikeyUserLogin(Convert.ToUInt16(index), pass);
            return re == 0;
        }
        #endregion
    }
}
