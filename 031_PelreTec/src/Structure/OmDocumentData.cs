namespace PelreTec.Structure
{
    /// <summary>
    /// The content of a document container.
    /// </summary>
    public class OmDocumentData : OmEntityWithGuid
    {
        private byte[] _data;

        public byte[] Data { get => _data; set => SetProperty(ref _data, value); }
    }
}
