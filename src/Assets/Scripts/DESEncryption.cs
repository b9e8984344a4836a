using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using JetBrains.Annotations;

/// <inheritdoc />
/// <summary>
/// Provide an implementation of <see cref="IEncryption" /> using the DES algorithm.
/// </summary>
public class DESEncryption : IEncryption {
    private const int Iterations = 1000;

    /// <inheritdoc />
    /// <summary>
    /// Encrypts the specified plain text string with the specified password.
    /// </summary>
    /// <param name="plain_text">The plain text string to encrypt.</param>
    /// <param name="password">The password used to encrypt.</param>
    /// <returns>The IV followed by the encrypted data, as a Base64 string.</returns>
    /// <exception cref="T:System.ArgumentNullException">The <paramref name="plain_text" /> is null or the <paramref name="password" /> is null or empty.</exception>
    [NotNull]
    public string Encrypt([NotNull] string plain_text, [NotNull] string password) {
        if (plain_text == null) throw new ArgumentNullException("plain_text");
        if (string.IsNullOrEmpty(password)) throw new ArgumentNullException("password");
        var des = new DESCryptoServiceProvider();
        des.GenerateIV();
        var rfc = new Rfc2898DeriveBytes(password, des.IV, Iterations);
        byte[] key = rfc.GetBytes(8);
        using (var ms = new MemoryStream()) {
            using (var crypt = new CryptoStream(ms, des.CreateEncryptor(key, des.IV), CryptoStreamMode.Write)) {
                ms.Write(des.IV, 0, des.IV.Length);
                byte[] data = Encoding.UTF8.GetBytes(plain_text);
                crypt.Write(data, 0, data.Length);
                crypt.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }

    /// <inheritdoc />
    public bool TryDecrypt([NotNull] string cipher_text, [NotNull] string password, out string plain_text) {
        if (string.IsNullOrEmpty(cipher_text) || string.IsNullOrEmpty(password)) {
            plain_text = string.Empty;
            return false;
        }

        try {
            var raw = Convert.FromBase64String(cipher_text);
            using (var ms = new MemoryStream(raw)) {
                var crypt = new DESCryptoServiceProvider();
                var iv = new byte[8];
                ms.Read(iv, 0, iv.Length);
                var rfc = new Rfc2898DeriveBytes(password, iv, Iterations);
                byte[] key = rfc.GetBytes(8);
                using (var cs = new CryptoStream(ms, crypt.CreateDecryptor(key, iv), CryptoStreamMode.Read)) {
                    using (var reader = new StreamReader(cs)) {
                        plain_text = reader.ReadToEnd();
                        return true;
                    }
                }
            }
        }
        catch (Exception e) {
            Console.WriteLine(e);
            plain_text = string.Empty;
            return false;
        }
    }
}
