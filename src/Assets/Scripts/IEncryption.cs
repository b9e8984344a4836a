/// <summary>
/// Encrypts and decrypts strings with a password.
/// </summary>
public interface IEncryption {
    string Encrypt(string plain_text, string password);

    bool TryDecrypt(string cipher_text, string password, out string plain_text);
}
