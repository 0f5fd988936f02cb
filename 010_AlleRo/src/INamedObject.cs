namespace AlleRo
{
    /// <summary>
    /// An object that can name itself and its type in user texts.
    /// </summary>
    public interface INamedObject
    {
        string DataName();

        string ExtendedDataName();

        string DataTypeName();
    }
}
