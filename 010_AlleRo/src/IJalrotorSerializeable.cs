namespace AlleRo
{
    /// <summary>
    /// Settings that are stored as JSON text.
    /// </summary>
    public interface IJalrotorSerializeable
    {
        string GetJson();
    }
}
