using PelreTec.Structure;
using TelneNia.Base;

namespace TelneNia.Model
{
    /// <summary>
    /// Edits a new (null) or existing tag; the values are written to the tag only on Save.
    /// </summary>
    public class TagEditModel : PsrModelBase
    {
        public TagEditModel(OmSessionId sessionId, OmTag tag) : base(sessionId)
        {
            Tag = tag;
            Name = tag?.Name;
            Description = tag?.Description;
            Color = tag?.Color ?? 0;
        }

        public OmTag Tag { get; private set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int Color { get; set; }

        public bool IsReadonly { get; set; }

        public void Save()
        {
            if (Tag == null)
            {
                Tag = Session.TagHandler.AddOrUpdateTag(Name, Description, Color);
                return;
            }

            Tag.Name = Name;
            Tag.Description = Description;
            Tag.Color = Color;
            Session.TagHandler.UpdateTag(Tag);
        }
    }
}
