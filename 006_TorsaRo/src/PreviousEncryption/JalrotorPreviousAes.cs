namespace TorsaRo.PreviousEncryption
{
    /// <summary>
    /// Decryption container of an offline viewer export; the export options only create it.
    /// </summary>
    public class JalrotorPreviousAes
    {
    }
}
