using System;
using System.ComponentModel.DataAnnotations.Schema;
using AlleRo;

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
        private JalrotorEntityObjectType _dataType;
        private JalrotorEntityObjectType _parentDataType;

        public OmDataBinding()
        {
        }

        public OmDataBinding(Guid dataId, JalrotorEntityObjectType dataType, Guid parentDataId, JalrotorEntityObjectType parentDataType)
        {
            _dataId = dataId;
            _dataType = dataType;
            _parentDataId = parentDataId;
            _parentDataType = parentDataType;
        }

        [Index]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid DataId { get => _dataId; set => SetProperty(ref _dataId, value); }

        [Index]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid ParentDataId { get => _parentDataId; set => SetProperty(ref _parentDataId, value); }

        public int Position { get => _position; set => SetProperty(ref _position, value); }

        public JalrotorEntityObjectType DataType { get => _dataType; set => SetProperty(ref _dataType, value); }

        public JalrotorEntityObjectType ParentDataType { get => _parentDataType; set => SetProperty(ref _parentDataType, value); }

        protected override string GetIdAsString() => DataId + "_" + ParentDataId;
    }
}
