using System;
using System.Text;

/**
 * 快速加密工具
 */
namespace com.brabenor.tool
{
	public class FastCryptUtil
	{
		private static byte[] key = System.Text.Encoding.UTF8.GetBytes("CHANGE_ME_CRYPT_KEY");

		/**
		 * 快速加密与解密
		 * @param String key: 加密数
		 * */
		public static void SetKey(string key_string)
		{
			key = System.Text.Encoding.UTF8.GetBytes(key_string);
			
		}

		/**
         * 加密
         * @param data   待加密数据
         */
		public static byte[] encrypt(byte[] data)
		{
			return rc4(data);
		}

		/**
         * 解密
         * @param   获得的解密内容
         */
		public static  byte[] decrypt(byte[] data)
		{
			return rc4(data);

		}

		/**
		 * 加密
		 */
		public static  String encrypt(String s)
		{
			
			return System.Convert.ToBase64String(encrypt(System.Text.Encoding.UTF8.GetBytes(s)));
		}

		/**
		 *    获得解密内容
		 */
		public static  String decrypt(String s)
		{
			return System.Text.Encoding.UTF8.GetString(decrypt(System.Convert.FromBase64String(s)));
		}

		/**
		 * 加密与解密
		 * @param key
		 * @param info
		 */
		private static byte[] rc4(byte[] data)
		{
			byte[] dataout = new byte[data.Length];
			long x = 0;
			long y = 0;
			byte key1 = 0;
			byte[] keys = MakeKey(key, 256);
			for (long i = 0; i < data.Length; i++)
			{
				x = (x + 1) % keys.Length;
				y = (y + keys[x]) % keys.Length;
				// Hold the value of xth byte
				key1 = keys[x];
				// Swap the values of xth and yth elements
				keys[x] = keys[y];
				keys[y] = key1;
				// XOR the bytes
				byte a = data[i];
				byte b = keys[(keys[x] + keys[y]) % keys.Length];
				dataout[i] = (byte)((int)a ^ (int)b);
			}
			// Done
			return dataout;

		}

		/**
		 * 创建秘钥
		 * @param pass
		 * @param kLen
		 * @return 对应秘钥
		 */
		private static byte[] MakeKey(byte[] pass, int kLen)
		{
			byte[] mypass = new byte[kLen];

			for (long i = 0; i < kLen; i++)
			{
				mypass[i] = (byte)i;
			}
			long j1 = 0;
			for (long i = 0; i < kLen; i++)
			{
				j1 = (j1 + (((int)mypass[i] + (int)pass[i % pass.Length]))) % kLen;

				// Swap the values of ith and j1th elements
				byte k = mypass[i];
				mypass[i] = mypass[j1];
				mypass[j1] = k;
			}
			return mypass;
		}
	}
}
