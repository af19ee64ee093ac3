using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Drarinia.Client.Basic
{
    /// <summary>
    /// 加密锁（威锁）。
    /// </summary>
    public class EncryptionDog
    {
        #region 非托管的威锁接口

        /// <summary>
        /// 枚举所有加密锁。
        /// </summary>
        /// <param name="pdwCount">加密锁数量。</param>
        /// <returns>执行状态，見 Vikey.h 的定义。</returns>
        [DllImport("ViKey", EntryPoint = "VikeyFind")]
        public static extern uint VikeyFind(ref uint pdwCount);

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="index">加密锁的编号</param>
        /// <param name="pUserPassword">用户密码数据指针</param>
        /// <returns>执行状态，見 Vikey.h 的定义。</returns>
        [DllImport("ViKey", EntryPoint = "VikeyUserLogin")]
        public static extern uint VikeyUserLogin(ushort index, byte[] pUserPassword);

        /// <summary>
        /// 用户注销
        /// </summary>
        /// <param name="index">加密锁的编号</param>
        /// <returns>执行状态，見 Vikey.h 的定义。</returns>
        [DllImport("ViKey", EntryPoint = "VikeyLogoff")]
        public static extern uint VikeyLogoff(ushort index);

        /// <summary>
        /// 读用户数据。
        /// </summary>
        /// <param name="index">加密锁的编号</param>
        /// <param name="pStartAddress"></param>
        /// <param name="pBufferLength">读取数据的长度</param>
        /// <param name="pBuffer">用于保存读取数据的指针</param>
        /// <returns>执行状态，見 Vikey.h 的定义。</returns>
        [DllImport("ViKey", EntryPoint = "VikeyReadData")]
        public static extern uint VikeyReadData(ushort index, ushort pStartAddress, ushort pBufferLength, byte[] pBuffer);

        /// <summary>
        /// 写用户数据。
        /// </summary>
        /// <param name="index">加密锁的编号</param>
        /// <param name="pStartAddress">从第几个字节开始写入</param>
        /// <param name="pBufferLength">写人的数据长度</param>
        /// <param name="pBuffer">需要写人数据的指针</param>
        /// <returns>执行状态，見 Vikey.h 的定义。</returns>
        [DllImport("ViKey", EntryPoint = "VikeyWriteData")]


        public static extern uint VikeyWriteData(ushort index, ushort pStartAddress, ushort pBufferLength, byte[] pBuffer);

        #endregion

        #region 转换实现

        /// <summary>
        /// 加密锁写入数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="defaultUserPassword"></param>
        /// <param name="writeData"></param>
        /// <returns></returns>
        public static bool WriteDataToEncryptionDog(int index, string defaultUserPassword, Guid writeData)
        {
            // Short-circuit order matters: find, then login, then write. A failed find returns a
            // one-item list, so the count check still passes when enumeration errors.
            return VikeyFind().Count > 0 &&
            VikeyUserLogin(index, defaultUserPassword) &&
                VikeyWriteData(index, writeData);
        }

        /// <summary>
        /// 加密锁读取数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="defaultUserPassword"></param>
        /// <param name="writeData"></param>
        /// <returns></returns>
        public static bool ReadDataFromEncryptionDog(int index, string defaultUserPassword, Guid writeData)
        {
            // Same find, login and read chain as the write path. True only when the stored 16
            // bytes equal the given Guid.
            return VikeyFind().Count > 0 &&
                VikeyUserLogin(index, defaultUserPassword) &&
                VikeyReadData(index, writeData);
        }

        /// <summary>
        /// 枚举威锁数量
        /// </summary>
        /// <returns></returns>
        private static List<int> VikeyFind()
        {
            uint count = 0;

            // A non-zero status from the native call means failure, as the Vikey.h codes define.
            uint re = VikeyFind(ref count);

            if (re != 0)
            {
                // On an enumeration error this returns one entry of 99 rather than an empty list,
                // so "Count > 0" alone does not prove a dongle was found.
                return new List<int>() { 99 };
            }
            else
            {
                // Each index from 0 to count-1 is listed; a count of zero gives an empty list.
                int ncount = Convert.ToInt32(count);
                List<int> itemCount = new List<int>();
                for (int i = 0; i < ncount; i++)
                    itemCount.Add(i);
                return itemCount;
            }
        }

        /// <summary>
        /// 登陆威锁
        /// </summary>
        /// <param name="index"></param>
        /// <param name="defaultUserPassword"></param>
        /// <returns></returns>
        private static bool VikeyUserLogin(int index, string defaultUserPassword)
        {
            // Encoding.Default is the machine's ANSI code page, so non-ASCII passwords can encode
            // differently per machine; the final client uses UTF-8 instead.
            byte[] pass = Encoding.Default.GetBytes(defaultUserPassword);
            uint re = VikeyUserLogin(Convert.ToUInt16(index), pass);
            return re == 0;
        }

        /// <summary>
        /// 威锁写入数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="writeData"></param>
        /// <returns></returns>
        private static bool VikeyWriteData(int index, Guid writeData)
        {
            // Guid.ToByteArray always yields 16 bytes, which matches the fixed length written at
            // offset 0.
            byte[] bytes = writeData.ToByteArray();
            uint re = VikeyWriteData(Convert.ToUInt16(index), 0, 16, bytes);
            return re == 0;
        }

        /// <summary>
        /// 威锁读取数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="writeData"></param>
        /// <returns></returns>
        private static bool VikeyReadData(int index, Guid writeData)
        {
            byte[] bytes = new byte[16];
            // Reads the same 16 bytes at offset 0 that the write path stores.
            uint re = VikeyReadData(Convert.ToUInt16(index), 0, 16, bytes);
            if (re != 0)
            {
                return false;
            }
            else
            {
                Guid x = new Guid(bytes);
                // Round-trips through bytes, so this compares equal to comparing the Guid
                // directly.
                Guid y = new Guid(writeData.ToByteArray());
                return x.Equals(y);
            }
        }

        /// <summary>
        /// 威锁退出
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private static bool VikeyLogOff(int index)
        {
            // No login or read/write path here calls this, so the dongle stays logged in after
            // those calls.
            uint re = VikeyLogoff(Convert.ToUInt16(index));
            return re == 0;
        }
        #endregion

    }
}
