using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// Binds a data object below a parent (organisation unit, folder or container).
    /// </summary>
    public class OmDataBinding : OmEntityWithStringId
    {
        private Guid _dataId;
        private Guid _parentDataId;
        private int _position;

        [Index]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid DataId { get => _dataId; set => SetProperty(ref _dataId, value); }

        [Index]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid ParentDataId { get => _parentDataId; set => SetProperty(ref _parentDataId, value); }

        public int Position { get => _position; set => SetProperty(ref _position, value); }

        protected override string GetIdAsString() => DataId + "_" + ParentDataId;
    }
}
