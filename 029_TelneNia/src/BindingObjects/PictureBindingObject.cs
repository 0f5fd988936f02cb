using System;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// Carries only the id of the data an image belongs to.
    /// </summary>
    public class PictureBindingObject
    {
        public Guid DataId { get; set; }
    }
}
