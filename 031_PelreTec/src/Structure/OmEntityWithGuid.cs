using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// Row keyed by a Guid.
    /// </summary>
    public abstract class OmEntityWithGuid : OmEntityWithStringId
    {
        private Guid _id;

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        protected override string GetIdAsString() => Id.ToString();
    }
}
