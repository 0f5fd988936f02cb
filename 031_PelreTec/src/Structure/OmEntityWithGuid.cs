using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// Row keyed by a Guid. A new object gets a fresh id: the managers add tags, options and data
    /// tags without setting one.
    /// </summary>
    public abstract class OmEntityWithGuid : OmEntityWithStringId
    {
        private Guid _id = Guid.NewGuid();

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
