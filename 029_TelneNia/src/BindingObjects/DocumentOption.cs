using System.Collections.Generic;

namespace TelneNia.BindingObjects
{
    public class DocumentOption
    {
        /// <summary>
        /// Every new instance starts at this version. Version has a public setter, so an object
        /// filled in later can carry a different value.
        /// </summary>
        public const int CurrentVersion = 1;

        #region Construction

        public DocumentOption()
        {
            Version = CurrentVersion;
        }

        #endregion

        #region Public Properties

        public bool IsActive { set; get; }

        public int Version { get; set; }

        public string DisplayHeader { get; set; }
        public string DisplayName { get; set; }
        public string ViewModel { get; set; }
        public string Name { get; set; }

        public bool IsPanel { get; set; }

        public List<object> ConstructorParameters { get; set; }
        public List<System.Type> ConstructorTypes { get; set; }

        #endregion
    }
}
