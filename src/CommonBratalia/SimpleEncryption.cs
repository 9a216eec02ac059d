//
// シンプルな暗号化クラス
//
using UnityEngine;
using System.IO;
using System;
using System.Text;
using System.Security.Cryptography;

namespace CommonBratalia
{
	/// <summary>
	/// シンプルな暗号化
	/// </summary>
	public class SimpleEncryption : MonoBehaviour
	{
		// 固定初期ベクトル（128ビット専用）
		private static readonly string FixedInitVector = "IV_PLACEHOLDER16";
		// 暗号化キー
		private static readonly string EncryptKey = "KEY_PLACEHOLDER_0123456789ABCDEF";

		// JSON文字列そのままを暗号化して64base文字列を生成する　
		public static void EncryptAesBase64(string json, out string base64)
		{
			// 生UTF8をバイナリ配列にする　
			byte[] src = Encoding.UTF8.GetBytes(json);
			// AES with PKCS7 pads to whole 16-byte blocks. A 20-byte UTF-8 string becomes 32
			// bytes, which is 44 Base64 characters.
			byte[] dst;
			// バイナリ配列を暗号化する　
			EncryptAes(src, out dst);
			// 得られたバイナリ配列をbase64文字列にして返す　
			base64 = Convert.ToBase64String(dst);
		}

		// 64base文字列を複合化してJSON文字列そのままを得る　
		public static void DecryptAesBase64(string base64, out string json)
		{
			// base64文字列をバイナリ配列にする　
			byte[] src = Convert.FromBase64String(base64);
			// 得られたバイナリ配列を複合化する　
			byte[] dst;
			// The decrypted buffer is as long as the ciphertext, so the bytes past the plaintext
			// stay zero. The Trim('\0') on the next line removes them.
			DecryptAes(src, out dst);
			// 復号化された配列をUTF8でjson文字列にして返す　
			json = Encoding.UTF8.GetString(dst).Trim('\0');
		}

		// AES暗号化　
		public static void EncryptAes(byte[] src, out byte[] dst)
		{
			dst = null;
			using (RijndaelManaged rijndael = new RijndaelManaged())
			{
				rijndael.Padding = PaddingMode.PKCS7;
				rijndael.Mode = CipherMode.CBC;
				// A 256-bit key needs 32 bytes and a 128-bit block needs a 16-byte IV. Both come
				// from the UTF-8 bytes of the constant strings, so each string must encode to
				// exactly that length. Decryption must use the same settings.
				rijndael.KeySize = 256;
				rijndael.BlockSize = 128;

				byte[] key = System.Text.Encoding.UTF8.GetBytes(EncryptKey);
				byte[] vec = System.Text.Encoding.UTF8.GetBytes(FixedInitVector);

				using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, vec))
				{
					using (MemoryStream memStream = new MemoryStream())
					{
						using (CryptoStream cryptoStream =
						 new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
						{
							cryptoStream.Write(src, 0, src.Length);
							// FlushFinalBlock writes the padded last block before the stream
							// contents are copied out.
							cryptoStream.FlushFinalBlock();

							//配列に格納。
							dst = memStream.ToArray();
						}
					}
				}
			}
		}

		// AES複合化　
		public static void DecryptAes(byte[] src, out byte[] dst)
		{
			// Sized to the ciphertext, which is always at least as long as the unpadded plaintext.
			dst = new byte[src.Length];
			using (RijndaelManaged rijndael = new RijndaelManaged())
			{
				rijndael.Padding = PaddingMode.PKCS7;
				rijndael.Mode = CipherMode.CBC;
				rijndael.KeySize = 256;
				rijndael.BlockSize = 128;

				byte[] key = System.Text.Encoding.UTF8.GetBytes(EncryptKey);
				byte[] vec = System.Text.Encoding.UTF8.GetBytes(FixedInitVector);

				using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, vec))
				{
					using (MemoryStream memStream = new MemoryStream(src))
					{
						using (CryptoStream cryptoStream =
						 new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
						{
							// With false, ReadAtLeast stops at end of stream without throwing, so
							// only the real plaintext bytes are filled.
							cryptoStream.ReadAtLeast(dst, dst.Length, false);
						}
					}
				}
			}
		}
	}
}
