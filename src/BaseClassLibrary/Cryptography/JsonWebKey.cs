namespace Dazzle.BaseClassLibrary.Cryptography
{
    /// <summary>A JSON Web Key, as the call-home request carries the device's public key.</summary>
    public class JsonWebKey
    {
    }
}
