using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Cipher of the save files (SAVELOAD_0): AES-256 in CBC mode with PKCS7 padding, with a key and
/// IV fixed in the game, so DecryptByte(EncryptByte(data)) gives data back.
/// </summary>
public static class SF {
	static readonly byte[] KEY = Encoding.ASCII.GetBytes("bt-save-file-key-0770414-btsave!");
	static readonly byte[] IV = Encoding.ASCII.GetBytes("bt-save-iv-77041");

	static Aes CreateAes() {
		Aes aes = Aes.Create();
		aes.Key = KEY;
		aes.IV = IV;
		return aes;
	}

	public static byte[] EncryptByte(byte[] data) {
		using (Aes aes = CreateAes()) {
			using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
				return encryptor.TransformFinalBlock(data, 0, data.Length);
			}
		}
	}

	/// <summary>
	/// Throws CryptographicException when data is not a file this cipher wrote.
	/// </summary>
	public static byte[] DecryptByte(byte[] data) {
		using (Aes aes = CreateAes()) {
			using (ICryptoTransform decryptor = aes.CreateDecryptor()) {
				return decryptor.TransformFinalBlock(data, 0, data.Length);
			}
		}
	}
}
