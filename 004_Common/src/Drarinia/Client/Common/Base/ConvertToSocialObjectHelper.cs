/*
 * Wraps a JSON payload in a signed envelope built by string concatenation. The key, timestamp and
 * appid fields are joined into a sign text, and its MD5 hex digest becomes the sign field. The
 * result is {sign, key, timestamp, appid, data}.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Drarinia.Client.Common.Base
{
    public static class ConvertToSocialObjectHelper
    {
        public static string ConvertToSocialObject(string content)
        {
            // content is inserted verbatim with no escaping, so it must already be a valid JSON
            // value.
            string dataText = "\"data\":" + (string.IsNullOrWhiteSpace(content) ? "{}" : content);//（如果为空，默认传空对象）
            string timestampText = "\"timestamp\":\"" + GetTimeStamp() + "\"";
            string keyText = "\"key\":\"YOUR_API_KEY\"";
            string appidText = "\"appid\":\"YOUR_APP_ID\"";
            string signText = keyText + "," + timestampText + "," + appidText;
            // Only the braced key, timestamp, appid text is hashed, in exactly this order and
            // spacing; data is not part of the signature.
            string md5Text = "\"sign\":\"" + GetMD5("{"+signText+"}") + "\"";
            string objectText = "{" + md5Text + "," + signText + "," + dataText + "}";
            return objectText;
        }

        /// <summary>
        /// 获取MD5
        /// </summary>
        /// <param name="myString"></param>
        /// <returns></returns>
        public static string GetMD5(string myString)
        {
            //创建MD5对象
            MD5 myMD5 = new MD5CryptoServiceProvider();
            //将String编码为UTF-8格式："我的abc" ---> [230 136 145 231 154 132 97 98 99 ]
            byte[] sor = Encoding.UTF8.GetBytes(myString);
            sor = myMD5.ComputeHash(sor);
            //清空缓冲
            myMD5.Clear();

            string result = "";

            for (int i = 0; i < sor.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, e.g. 10 gives "a", which is padded
                // to "0a".
                result += Convert.ToString(sor[i], 16).PadLeft(2, '0');
            }
            return result.PadLeft(32, '0');
        }
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp()
        {
            // Whole UTC seconds since the Unix epoch; Convert.ToInt64 rounds rather than
            // truncates, so 1.6 s becomes 2.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 01, 01, 00, 00, 00, 000)).TotalSeconds).ToString();
        }
    }
}
